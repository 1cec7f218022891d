/*
 * Mirrors EnergyManager's energy level in a bar sprite and opens the energy shop when tapped.
 */
using UnityEngine;

public class UIStaminaBar : MonoBehaviour 
{
	[SerializeField] private UISprite _barSprite;
	
	private void OnEnable()
	{
		EnergyManager.energyBarUpdatedEvent += UpdateBarSprite;
	}
	
	private void UpdateBarSprite(float percent)
	{
		// The value is used directly as NGUI's fill fraction, so 0.5 fills half the bar.
		_barSprite.fillAmount = percent;
	}
	
	private void OnDisable()
	{
		EnergyManager.energyBarUpdatedEvent -= UpdateBarSprite;
	}
	
	public void StaminaBarClick()
	{
		EnergyManager.ToggleUIEnergyShop(true);
	}
}
