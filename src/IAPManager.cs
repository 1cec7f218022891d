/*
 * Describes a purchasable entry read from a database row, the price type used across shops, and a
 * shop entry that wraps a Syringe. PurchaseData gets its fields from FeedData in a fixed column
 * order, or, when built from a mutation type, gets only its two costs from SyringeManager. Cost
 * pairs a currency with an amount and formats it for display.
 */
using UnityEngine;

public class PurchaseData : DatabaseItem {
	public string				name { get; private set; }
	public string				description { get; private set; }
	public string				sprite { get; private set; }
	public ShopType				shopType { get; private set; }
	public Cost					cost { get; private set; }
	public Cost					incrementCost { get; private set; }
	public string				iapProductId { get; private set; }
	public bool					repurchaseAble { get; private set; }
	public PurchaseType			purchaseId { get; private set; }
	public string				prefabName { get; private set; }
	public string				enumValue { get; private set; }

	public PurchaseData() {}
	/// <summary>
	/// Only cost and incrementCost are set here; every other property keeps its default.
	/// </summary>
	public PurchaseData(MutationType mutationType) {
		this.cost 			= new Cost(CurrencyType.Coin, SyringeManager.MutationTypeToBuyValue(mutationType));
		this.incrementCost 	= new Cost(CurrencyType.Coin, SyringeManager.MutationTypeToIncrementBuyValue(mutationType));
	}

	/// <summary>
	/// Columns are read by position, 0 through 11. A short row or a failed parse makes the method
	/// return false, and fields assigned before the failure keep their new values.
	/// </summary>
	public override bool FeedData (string[] data) {
		try {
			this.name 				= data[0];
			this.description 		= data[1];
			this.sprite 			= data[2];
			this.shopType 			= EnumUtils.Parse<ShopType>(data[3]);
			float costValue 		= DatabaseUtils.GetFloat(data[4], 0);
			CurrencyType currency 	= EnumUtils.Parse<CurrencyType>(data[5]);
			this.cost 				= new Cost(currency, costValue);
			// The increment is parsed as an int and converted to float, while the base cost is
			// parsed as a float.
			this.incrementCost 		= new Cost(currency, (float)DatabaseUtils.GetInt(data[6], 0));
			this.iapProductId 		= data[7];
			// ToLower makes the check case-insensitive: "Yes" and "YES" give true, and any other
			// text gives false.
			this.repurchaseAble		= data[8].ToLower() == "yes" ? true : false;
			this.purchaseId 		= (PurchaseType)DatabaseUtils.GetInt(data[9], 0);
			this.prefabName 		= data[10];
			this.enumValue			= data[11];
			return true;
		} catch {
			return false;
		}
	}

	public override string ToString() {
		return string.Format("[PurchaseData: name={0}, sprite={1}, shopType={2}, price={3}, description={4}]", name, sprite, shopType, cost, description);
	}
}

public class Cost {
	public CurrencyType 		currencyType;
	public float 				value;
	public string 				iapProductId;

	/// <summary>
	/// Only the currency and amount are copied; iapProductId stays null.
	/// </summary>
	public Cost(Cost cost) {
		this.currencyType 			= cost.currencyType;
		this.value 					= cost.value;
	}

	public Cost(CurrencyType currency, float amount) {
		this.currencyType 			= currency;
		this.value 					= amount;
	}

	/// <summary>
	/// The first part is read as an int. A second part equal to "G" selects Gem, and any other text
	/// selects Coin.
	/// </summary>
	public Cost(string rawData) {
		string[] stringArray 		= DatabaseUtils.GetStringArrayBy(rawData, "-");
		this.value 					= DatabaseUtils.GetInt(stringArray[0], 0);
		if (stringArray[1] == "G") {
			this.currencyType 		= CurrencyType.Gem;
		} else {
			this.currencyType 		= CurrencyType.Coin;
		}
	}

	/// <summary>
	/// A value of 0 or less shows "Free". Gem puts "G" after the number, Money puts "$" before it,
	/// and every other currency gets the "[Poop]" suffix.
	/// </summary>
	public string ToUIString() {
		string str = "Free";
		if (this.value > 0) {
			str = string.Empty;
			if (this.currencyType == CurrencyType.Gem) {
				str = NumberHelper.MorphNumber(this.value);
				str += "G";
			} else if (this.currencyType == CurrencyType.Money) {
				str = "$";
				str += NumberHelper.MorphNumber(this.value);
			} else {
				str = NumberHelper.MorphNumber(this.value);
				str += "[Poop]";
			}
		}
		return str;
	}

	public override string ToString() {
		return value + currencyType.ToString();
	}
}

public class SyringeShopItem : ShopItem {
	public Syringe 				syringe { get; private set; }

	public SyringeShopItem (Syringe syr, PurchaseData pData, int pCount = 0, bool locked = false) {
		this.syringe 			= syr;
		this.purchaseData 		= pData;
		UpdatePurchase (pCount);
		this.isLocked 			= locked;
	}
}
