/*
 * Fills its UIShopSlot array, in order, from a list of shop items.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIShop : MonoBehaviour
{
    public ShopType shopType;

    public UIShopSlot[] _shopSlots;

    /// <summary>
    /// A null list leaves every slot as it is. Slots past the end of the list stay unchanged after
    /// a log: 5 slots and 3 items update slots 0–2 and log at index 3. Items beyond the slot count
    /// are ignored.
    /// </summary>
    public void SetShopItems(List<ShopItem> shopItems = null)
    {
        if(shopItems == null)
        {
            return;
        }

        for(int i = 0; i < _shopSlots.Length; i++)
        {
            if(i >= shopItems.Count)
            {
                Debug.Log("UIShop:SetShopItems - purchaseDatas length is less than _shopSlots length!");
                break;
            }

            _shopSlots[i].UpdateSlot(shopItems[i]);
        }
    }
}
