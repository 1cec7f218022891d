/*
 * Timed slot for a pending mutation seed. It previews the seed's body part under the holder for
 * its type and shows its coin cost. A confirmation step finishes the seed through MutationManager.
 */
using UnityEngine;
using System;

public class UIMutionTimedSlot: UITimedItemSlot  
{	
	#region Exposed
	
	[SerializeField]
	private UILabel _mutationCostLabel;
	
	[SerializeField]
	private GameObject _headHolderGO;
	
	[SerializeField]
	private GameObject _wingHolderGO;
	
	[SerializeField]
	private GameObject _legHolderGO;

	[SerializeField]
	private GameObject _limbHolderGO;

	#endregion

	#region Properties
	
	public MutationSeed mutationSeed
	{
		get; private set;
	}
	
	#endregion

	#region Public
	
	public void Init(MutationSeed mutationSeed, TimeSpan timeSpan)
	{
		// Only the four listed types attach a preview; any other type adds nothing.
		switch (mutationSeed.data.type)
		{
			case MutationType.Head:
				LoadAndAttachBodyPart(_headHolderGO, mutationSeed.data.prefab);
				break;
			case MutationType.Wing:
				LoadAndAttachBodyPart(_wingHolderGO, mutationSeed.data.prefab);
				break;
			case MutationType.Leg:
				LoadAndAttachBodyPart(_legHolderGO, mutationSeed.data.prefab);
				break;
			case MutationType.Limb:
				LoadAndAttachBodyPart(_limbHolderGO, mutationSeed.data.prefab);
				break;
		}
		
		// The seed is assigned before UpdateInfo runs, because UpdateInfo reads the seed's cost.
		this.mutationSeed = mutationSeed;	
		UpdateInfo(timeSpan);
	}
	
	private void LoadAndAttachBodyPart(GameObject parent, GameObject prefab)
	{
		GameObject go 			= NGUITools.AddChild(parent, prefab);
		
		// Moves the copy and all of its children onto the UI layer.
		LayerUtils.SetLayerRecursively(go, "UI");
		
		// Only the preview copy loses its MutationAnimController; the prefab keeps it.
		MutationAnimController controller	= go.GetComponent<MutationAnimController>();
		if(controller != null)
			Destroy(controller);
	}
	#endregion
	
	#region UITimedItemSlot
	
	public override void UpdateInfo(TimeSpan timeSpan)
	{
		base.UpdateInfo(timeSpan);
		
		_mutationCostLabel.text = mutationSeed.mutationCostValue.ToString();
	}
	
	public override void OnClick()
	{
		Cost cost = new Cost(CurrencyType.Coin, mutationSeed.mutationCostValue);
		UIMessageBox.DoShownConfirmPurchase("Finish Mutation", cost, ConfirmClick, null);
	}
	
	protected override void ConfirmClick()
	{
		MutationManager.BuyFinishMutationSeed(mutationSeed);
	}
	
	#endregion
}
