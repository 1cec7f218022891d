/*
 * A timed item slot whose click centers the shop on the skinner section.
 */
using UnityEngine;

public class UISkinnerTimedSlot : UITimedItemSlot 
{
	public override void OnClick()
	{
		ShopManager.CenterSkinnerShop();
	}
}
