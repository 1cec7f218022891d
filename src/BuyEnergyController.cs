using UnityEngine;

public class BuyEnergyController : MonoBehaviour {
	public void BuyEnergySlotPressed( EnergyItemSlot itemSlot ) {
		// A missing or greyed-out slot is ignored, with the same check as
		// EnergyItemSlot.BuyEnergyPressed.
		if ( itemSlot == null || !itemSlot.isClickable ) {
			return;
		}

		EnergyManager.BuyEnergy( itemSlot.energyItemData );
	}

	/// <summary>
	/// Hides the energy shop when the done button is pressed.
	/// </summary>
	public void BuyEnergyDoneButtonPressed() {
		EnergyManager.ToggleUIEnergyShop( false );
	}
}
