/*
 * Syringe shop panel that expects every slot to be a UISyringeShopSlot.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISyringeShop : UIShop
{
    /// <summary>
    /// Refreshes every slot whose item is == to shopItem; if none match, nothing changes.
    /// </summary>
    public void UpdateShopItem(ShopItem shopItem)
    {
        foreach(UIShopSlot slot in _shopSlots)
        {
            if(slot.shopItem == shopItem)
            {
                slot.UpdateSlot(shopItem);
            }
        }
    }

    /// <summary>
    /// An overload, not an override, chosen for a List&lt;SyringeShopItem&gt;. Each slot is cast to
    /// UISyringeShopSlot, so any other slot type throws InvalidCastException. Unlike the base
    /// version, a null list fails at Count.
    /// </summary>
    public void SetShopItems(List<SyringeShopItem> syringeShopItems)
    {
        for(int i = 0; i < _shopSlots.Length; i++)
        {
            if(i >= syringeShopItems.Count)
            {
                Debug.Log("UISyringeShop:SetShopItems - _shopSlots.Length < syringeShopItems.Count");
                break;
            }

            UISyringeShopSlot syringeSlot = (UISyringeShopSlot)_shopSlots[i];
            syringeSlot.UpdateSlot(syringeShopItems[i]);
        }
    }
}
