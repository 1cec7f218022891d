/*
 * After the database loads, groups its items into static lists keyed by ShopType.
 */
using System.Collections.Generic;
using UnityEngine;


public class PurchaseDatabase : Database<PurchaseData>
{
    private static Dictionary<ShopType, List<PurchaseData>> shopDict = new Dictionary<ShopType, List<PurchaseData>>();

    protected override void PostDatabaseRead()
    {
        foreach (PurchaseData d in this._items)
        {
            if (!shopDict.ContainsKey(d.shopType))
            {
                shopDict[d.shopType] = new List<PurchaseData>();
            }

            shopDict[d.shopType].Add(d);
        }
    }

    public static List<PurchaseData> GetDataByShopType(ShopType shopType)
    {
        // A shop type with no items has no key, so the indexer throws KeyNotFoundException.
        return shopDict[shopType];
    }

}
