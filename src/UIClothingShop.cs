/*
 * Fills the inherited _shopSlots in order, giving slot i the clothing item at index i; the cast
 * requires every slot to be a UIClothingShopSlot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIClothingShop : UIShop
{
    public void SetShopItems (List<ClothingShopItem> clothingDatas)
    {
        for (int i = 0; i < _shopSlots.Length; i++)
        {
            // With 5 slots and 3 items, slots 0 to 2 are filled, then the loop logs and stops at i
            // = 3, leaving slots 3 and 4 unchanged.
            if (i >= clothingDatas.Count || i >= clothingDatas.Count)
            {
                Debug.Log("UIClothingShop.SetShopItems purchaseDatas length is less than _shopSlots length!");
                break;
            }

            UIClothingShopSlot clothingSlot = (UIClothingShopSlot)_shopSlots[i];

            clothingSlot.UpdateSlot(clothingDatas[i]);
        }
    }
}
