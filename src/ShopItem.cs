/*
 * Holds a purchase with its buy count and current price; each UpdatePurchase call adds to the
 * count and recomputes the cost as base plus increment times count, e.g. 25 + 25 × 2 = 75.
 */
using UnityEngine;

public class ShopItem {
	public PurchaseData purchaseData { get; protected set; }
	public int purchaseCount { get; protected set; }
	public Cost cost { get; protected set; }
	public bool isLocked;

	public ShopItem() {
	
	}

	public ShopItem( PurchaseData pData, int pCount = 0, bool locked = false ) {
		purchaseData = pData;
		UpdatePurchase( pCount );

		isLocked = locked;
	}

	public void UpdatePurchase( int pCount = 1 ) {
		purchaseCount += pCount;

		if ( cost == null ) {
			cost = new Cost( purchaseData.cost );
		}
		cost.value = purchaseData.cost.value + purchaseData.incrementCost.value * purchaseCount;
	}
}
