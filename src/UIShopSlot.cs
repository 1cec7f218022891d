/*
 * Displays one ShopItem and starts its purchase. UpdateSlot stores the item and writes the title,
 * price and lock state; money items take the price string reported by BillingManager through
 * UpdateIAPCost, which also runs on every enable. Pressing an unlocked slot asks BillingManager to
 * buy the product, and ShopManager applies the purchase through ConfirmPressed.
 */
using UnityEngine;

public class UIShopSlot : MonoBehaviour {
	[SerializeField] protected UILabel _productTitleLabel;
	[SerializeField] protected UILabel _productNameLabel;
	[SerializeField] protected UILabel _costValue;
	[SerializeField] protected UISprite _currencySprite;
	[SerializeField] protected GameObject _lockGO;

	public ShopItem	shopItem { get; private set; }
	/// <summary>
	/// Refreshes the price each time the slot is shown (UpdateSlot also sets it). It does nothing
	/// until UpdateSlot has set shopItem.
	/// </summary>
	private void OnEnable() {
		UpdateIAPCost();
	}

	public void ToggleLock( bool isShown = true ) {
		if ( _lockGO == null ) {
			return;
		}

		_lockGO.SetActive( isShown );
	}

	public virtual void Pressed() {
		if ( _lockGO != null && _lockGO.activeSelf ) {
			return;
		}

		// ConfirmPressed is handed to BillingManager as a callback, so ShopManager.ApplyPurchase
		// runs only if BillingManager invokes it.
		BillingManager.Purchase( shopItem.purchaseData.iapProductId, ConfirmPressed, null );
	}

	protected virtual void ConfirmPressed() {
		ShopManager.ApplyPurchase( shopItem.purchaseData.purchaseId, true );
	}

	public virtual void UpdateSlot( ShopItem sItem ) {
		shopItem = sItem;

		if ( _productTitleLabel != null ) {
			_productTitleLabel.text = shopItem.purchaseData.name;
		}
		// Cleared first; Money items get their price from UpdateIAPCost.
		_costValue.text = string.Empty;
		if ( shopItem.purchaseData.cost.currencyType == CurrencyType.Money ) {
			if ( _currencySprite != null ) {
				_currencySprite.gameObject.SetActive( false );
			}
			UpdateIAPCost();
		}
		else {
			// Only Coin shows the currency sprite, and other non-money currencies leave it
			// unchanged; every non-money item shows shopItem.cost.value, the price that grows with
			// the purchase count.
			if ( shopItem.purchaseData.cost.currencyType == CurrencyType.Coin ) {
				if ( _currencySprite != null ) {
					_currencySprite.gameObject.SetActive( true );
				}
			}
			_costValue.text = shopItem.cost.value.ToString();
		}

		ToggleLock( sItem.isLocked );
	}

	private void UpdateIAPCost() {
		if ( shopItem == null ) {
			//nothing has been updated yet just return.
			return;
		}

		if ( shopItem.purchaseData == null ) {
			Debug.Log( "UIShopSlot.UpdateIAPCost shopItem is null shopItem.purchaseData is null" );
		}

		// If the store returns null or an empty string, the label falls back to "US$" plus
		// cost.value, e.g. "US$3" for a value of 3.
		string productPriceString = BillingManager.GetProductPriceString( shopItem.purchaseData.iapProductId, string.Empty );
		if ( !string.IsNullOrEmpty( productPriceString ) ) {
			_costValue.text = productPriceString;
		}
		else {
			_costValue.text = "US$" + shopItem.cost.value;
		}
	}
}
