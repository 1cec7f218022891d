/*
 * Timed slot for an evolution in progress that shows its coin cost. On click it asks the player to
 * confirm paying that cost, and on confirmation LevelManager finishes the evolution.
 */
using UnityEngine;
using System;

public class UIEvolutionTimedSlot: UITimedItemSlot
{
	#region Exposed
	
	[SerializeField]
	private UILabel _evolutionCostLabel;
	
	#endregion
	
	#region Properties

	public EvolutionData evolutionData
	{
		get; private set;
	}
	
	#endregion
	
	#region Public
	
	public void Init(EvolutionData evoData, TimeSpan timeSpan)
	{
		// This must be set before UpdateInfo runs, because the override reads the cost from it.
		evolutionData = evoData;
		UpdateInfo(timeSpan);
	}
	
	#endregion
	
	#region UITimedItemSlot
	
	public override void UpdateInfo(TimeSpan timeSpan)
	{
		base.UpdateInfo(timeSpan);
		
		_evolutionCostLabel.text = evolutionData.evolutionCostValue.ToString();
	}
	
	public override void OnClick()
	{
		Cost cost = new Cost(CurrencyType.Coin, evolutionData.evolutionCostValue);
		UIMessageBox.DoShownConfirmPurchase("Finish Evolution", cost, ConfirmClick, null);
	}
	
	protected override void ConfirmClick()
	{
		LevelManager.BuyFinishEvolution(evolutionData.evolutionCostValue);
	}
	
	#endregion
}
