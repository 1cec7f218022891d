/*
 * Stores the clothing item next to its purchase data and passes count and lock state through
 * ShopItem's pricing.
 */
using UnityEngine;

public class ClothingShopItem : ShopItem {
	public ClothingData clothingData { get; private set; }

	public ClothingShopItem( ClothingData cData, PurchaseData pData, int pCount = 0, bool locked = false ) {
		clothingData = cData;

		purchaseData = pData;
		UpdatePurchase( pCount );

		isLocked = locked;
	}
}
