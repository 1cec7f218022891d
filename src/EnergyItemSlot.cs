/*
 * Shows one energy offer in the shop UI and forwards taps to EnergyManager.BuyEnergy only while
 * the slot is clickable. SetItemSlot must run before ToggleSelectable(true), since that call reads
 * energyItemData.
 */
using UnityEngine;

public class EnergyItemSlot : MonoBehaviour {
	public EnergyData	energyItemData { get; private set; }
	public bool			isClickable { get; private set; }

	#pragma warning disable 0649	// disable never used variable warning
	[SerializeField] private UILabel	_descriptionLabel;
	[SerializeField] private UILabel	_costLabel;
	[SerializeField] private UISprite	_mySprite;
	#pragma warning restore 0649	// restore never used variable warning

	/// <summary>
	/// Sets the item slot.
	/// </summary>
	/// <param name="itemData">Item data.</param>
	public void SetItemSlot( EnergyData itemData ) {
		energyItemData = itemData;
		_descriptionLabel.text = energyItemData.description;
		_costLabel.text = energyItemData.cost.ToUIString();
	}

	/// <summary>
	/// Toggles the selectable or not
	/// </summary>
	/// <param name="selectable">If set to <c>true</c> selectable.</param>
	public void ToggleSelectable( bool selectable = true ) {
		// If no sprite was assigned in the Inspector, this falls back to the first UISprite found
		// on this object or its children.
		if ( _mySprite == null ) {
			_mySprite = GetComponentInChildren<UISprite>();
		}

		if(selectable) {
			isClickable = true;

			// Enabling the slot rewrites both labels; disabling it only dims the sprite to 0.2
			// alpha and leaves the text as it was.
			_descriptionLabel.text = energyItemData.description;
			_costLabel.text = energyItemData.cost.ToUIString();
			_mySprite.alpha = 1.0f;
		} 
		else {
			isClickable = false;
			_mySprite.alpha = 0.2f;
		}
	}

	public void BuyEnergyPressed() {
		if ( !isClickable ) {
			return;
		}

		EnergyManager.BuyEnergy( energyItemData );
	}
}
