using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The shop's pages: coin and combo pages from PurchaseDatabase by ShopType, and the syringe page,
/// a sale of syringes paid with coins that is renewed each day. Real-money purchases are granted by
/// ApplyPurchase once billing has answered paid; what they unlock is kept in PlayerPrefs.
/// </summary>
public static class ShopManager
{
	private const string PREF_UNLIMITED = "ShopUnlimited";
	private const string PREF_MONSTER_PACK = "ShopMonsterPack";
	private const string PREF_NEW_SALE = "ShopNewSale";
	private const string PREF_NEXT_SALE_TIME = "ShopNextSaleTime";
	private const string PREF_SALE_SYRINGE_IDS = "ShopSaleSyringeIds";
	private const string PREF_SALE_SYRINGE_PURCHASE_COUNTS = "ShopSaleSyringePurchaseCounts";

	private const int SALE_SYRINGE_CHARGE = 1;

	/// <summary>
	/// Coins of the packs Poop1 to Poop4.
	/// </summary>
	private static readonly int[] POOP_PACK_COINS = { 100, 600, 1500, 4000 };

	/// <summary>
	/// One syringe of each type is on sale; the price of each follows its type
	/// (PurchaseData(MutationType)).
	/// </summary>
	private static readonly MutationType[] SALE_SYRINGE_TYPES = { MutationType.Head, MutationType.Leg, MutationType.Wing, MutationType.Limb };

	private static List<SyringeShopItem> _saleSyringes;
	private static DateTime _nextSaleTime;

	static ShopManager()
	{
		DatabaseManager.Init();
	}

	#region Events
	public static event UnityAction<bool> toggledEvent;
	public static event UnityAction<List<ShopItem>> coinShopSetupEvent;
	public static event UnityAction<List<ShopItem>> comboShopSetupEvent;
	public static event UnityAction<ShopType> shopCenteredOnEvent;
	public static event UnityAction<ShopItem> syringeCostUpdatedEvent;
	public static event UnityAction<bool> newSaleToggledEvent;
	#endregion

	#region Properties
	/// <summary>
	/// Bought with PurchaseType.Unlimited: no limit on lives and syringe slots.
	/// </summary>
	public static bool isUnlimited
	{
		get { return PlayerPrefs.GetInt(PREF_UNLIMITED, 0) > 0; }
		private set { PlayerPrefs.SetInt(PREF_UNLIMITED, value ? 1 : 0); }
	}

	/// <summary>
	/// Bought with PurchaseType.Special, the monster pack: the pet poops double for good.
	/// </summary>
	public static bool monsterPackSet
	{
		get { return PlayerPrefs.GetInt(PREF_MONSTER_PACK, 0) > 0; }
		private set { PlayerPrefs.SetInt(PREF_MONSTER_PACK, value ? 1 : 0); }
	}

	/// <summary>
	/// Renews the sale when a new day has begun, and tells the menu whether the sale is still unseen.
	/// </summary>
	public static List<SyringeShopItem> saleSyringes
	{
		get
		{
			CheckSale();
			return _saleSyringes;
		}
	}

	private static bool isNewSale
	{
		get { return PlayerPrefs.GetInt(PREF_NEW_SALE, 0) > 0; }
		set { PlayerPrefs.SetInt(PREF_NEW_SALE, value ? 1 : 0); }
	}
	#endregion

	#region Shop pages
	public static void SetupCoinShop()
	{
		if (coinShopSetupEvent != null)
			coinShopSetupEvent(GetShopItems(ShopType.Coin));
	}

	public static void SetupComboShop()
	{
		if (comboShopSetupEvent != null)
			comboShopSetupEvent(GetShopItems(ShopType.Combo));
	}

	/// <summary>
	/// A one-off item (not repurchaseAble) that is already owned comes locked.
	/// </summary>
	private static List<ShopItem> GetShopItems(ShopType shopType)
	{
		List<ShopItem> shopItems = new List<ShopItem>();
		foreach (PurchaseData purchaseData in PurchaseDatabase.GetDataByShopType(shopType))
		{
			bool locked = !purchaseData.repurchaseAble && IsPurchased(purchaseData.purchaseId);
			shopItems.Add(new ShopItem(purchaseData, 0, locked));
		}
		return shopItems;
	}

	private static bool IsPurchased(PurchaseType purchaseType)
	{
		switch (purchaseType)
		{
			case PurchaseType.Unlimited:
				return isUnlimited;
			case PurchaseType.Special:
				return monsterPackSet;
			default:
				return false;
		}
	}
	#endregion

	#region Toggle / Center
	public static void ToggleShop(bool isShown = true)
	{
		if (toggledEvent != null)
			toggledEvent(isShown);

		if (isShown)
			ClearNewSale();
	}

	public static void CenterOnCoinShop()
	{
		CenterOnShop(ShopType.Coin);
	}

	public static void CenterOnSyringeShop()
	{
		CenterOnShop(ShopType.Syringe);
	}

	/// <summary>
	/// Lives come with the Unlimited purchase of the combo page.
	/// </summary>
	public static void CenterOnLifeShop()
	{
		CenterOnShop(ShopType.Combo);
	}

	/// <summary>
	/// The skinner boost (BoostedSkinner) is sold on the combo page.
	/// </summary>
	public static void CenterSkinnerShop()
	{
		CenterOnShop(ShopType.Combo);
	}

	/// <summary>
	/// UIShops shows itself on this event, so toggledEvent is not raised as well.
	/// </summary>
	private static void CenterOnShop(ShopType shopType)
	{
		if (shopCenteredOnEvent != null)
			shopCenteredOnEvent(shopType);

		ClearNewSale();
	}
	#endregion

	#region Buying
	/// <summary>
	/// Pays the syringe's coins, adds a copy of it to the inventory and raises its next price by its
	/// increment.
	/// </summary>
	public static void BuyCheckSyringe(ShopItem shopItem)
	{
		SyringeShopItem syringeShopItem = (SyringeShopItem)shopItem;
		Cost cost = syringeShopItem.cost;

		if (!MoneyManager.CheckCost(cost))
		{
			UIMessageBox.DoShowNotEnoughMoney(cost);
			return;
		}

		int paidValue = (int)cost.value;
		MoneyManager.SpendCurrency(cost);

		Syringe syringe = syringeShopItem.syringe;
		// A new Syringe each time: SyringeManager keeps the one it is given.
		SyringeManager.AddSyringe(new Syringe(syringe.mutationData, syringe.charge));
		GameAnalyticsManager.BuySyringeEvent(syringe.mutationId, MoneyManager.coins, paidValue);

		syringeShopItem.UpdatePurchase();
		WriteSale();

		if (syringeCostUpdatedEvent != null)
			syringeCostUpdatedEvent(syringeShopItem);
	}

	public static void BuyLockSyringeSlot()
	{
		Cost cost = new Cost(CurrencyType.Coin, Constants.SYRINGE_UNLOCK_COST);

		if (!MoneyManager.CheckCost(cost))
		{
			UIMessageBox.DoShowNotEnoughMoney(cost);
			return;
		}

		MoneyManager.SpendCurrency(cost);
		SyringeManager.UnlockLockSlot();
	}

	/// <summary>
	/// Grants what the purchase type names. isNewPurchase: paid just now (reported to analytics).
	/// </summary>
	public static void ApplyPurchase(PurchaseType purchaseType, bool isNewPurchase)
	{
		Debug.Log("ShopManager:ApplyPurchase - purchaseType=" + purchaseType + ", isNewPurchase=" + isNewPurchase);

		switch (purchaseType)
		{
			case PurchaseType.Poop1:
			case PurchaseType.Poop2:
			case PurchaseType.Poop3:
			case PurchaseType.Poop4:
				int coins = POOP_PACK_COINS[purchaseType - PurchaseType.Poop1];
				MoneyManager.AddCoins(coins);
				if (isNewPurchase)
					GameAnalyticsManager.IAPCoins(MoneyManager.coins, coins);
				break;

			case PurchaseType.CommonSyringe:
				SyringeManager.GainRandomSyringeByRarity(Rarity.Common, 1, true, false);
				break;
			case PurchaseType.UnCommonSyringe:
				SyringeManager.GainRandomSyringeByRarity(Rarity.Uncommon, 1, true, false);
				break;
			case PurchaseType.RareSyringe:
				SyringeManager.GainRandomSyringeByRarity(Rarity.Rare, 1, true, false);
				break;

			case PurchaseType.Unlimited:
				isUnlimited = true;
				BuyPetManager.SetUnlimitedPet();
				SyringeManager.SetToUnlimitedSlots();
				if (isNewPurchase)
					GameAnalyticsManager.IAPUnlimited();
				SetupComboShop();
				break;

			case PurchaseType.Special:
				monsterPackSet = true;
				if (isNewPurchase)
					GameAnalyticsManager.IAPSpecial();
				SetupComboShop();
				break;

			case PurchaseType.BoostedSkinner:
				SkinnerManager.BoostSkinner();
				break;

			default:
				// Clothing has no shop page and nothing to wear it from the shop.
				Debug.LogWarning("ShopManager:ApplyPurchase - nothing to grant for purchaseType=" + purchaseType);
				break;
		}
	}
	#endregion

	#region Sale
	/// <summary>
	/// The sale is kept in PlayerPrefs (ids and purchase counts) and renewed at the next day.
	/// </summary>
	private static void CheckSale()
	{
		if (_saleSyringes == null)
			ReadSale();

		if (UnbiasedTime.Instance.Now() >= _nextSaleTime)
			NewSale();

		OnNewSaleToggled(isNewSale);
	}

	private static void ReadSale()
	{
		_saleSyringes = new List<SyringeShopItem>();
		_nextSaleTime = DateTimeUtils.GetPlayerPrefs(PREF_NEXT_SALE_TIME, new DateTime());

		int[] mutationIds = PlayerPrefsX.GetIntArray(PREF_SALE_SYRINGE_IDS);
		int[] purchaseCounts = PlayerPrefsX.GetIntArray(PREF_SALE_SYRINGE_PURCHASE_COUNTS);
		for (int i = 0; i < mutationIds.Length; i++)
		{
			MutationData mutationData = MutationDatabase.GetData(mutationIds[i]);
			if (mutationData == null)
				continue;

			AddSaleSyringe(mutationData, i < purchaseCounts.Length ? purchaseCounts[i] : 0);
		}
	}

	/// <summary>
	/// A random syringe of each sale type (never the basic one), at its starting price.
	/// </summary>
	private static void NewSale()
	{
		_saleSyringes.Clear();
		foreach (MutationType mutationType in SALE_SYRINGE_TYPES)
		{
			List<MutationData> mutations = MutationDatabase.GetMutationsFromType(mutationType);
			mutations.RemoveAll(m => m.id == SyringeManager.BASIC_MUTATION_ID);
			if (mutations.Count == 0)
				continue;

			AddSaleSyringe(mutations[UnityEngine.Random.Range(0, mutations.Count)], 0);
		}

		_nextSaleTime = TimeManager.nextDay;
		isNewSale = true;
		WriteSale();
	}

	private static void AddSaleSyringe(MutationData mutationData, int purchaseCount)
	{
		Syringe syringe = new Syringe(mutationData, SALE_SYRINGE_CHARGE);
		_saleSyringes.Add(new SyringeShopItem(syringe, new PurchaseData(mutationData.type), purchaseCount));
	}

	private static void WriteSale()
	{
		int[] mutationIds = new int[_saleSyringes.Count];
		int[] purchaseCounts = new int[_saleSyringes.Count];
		for (int i = 0; i < _saleSyringes.Count; i++)
		{
			mutationIds[i] = _saleSyringes[i].syringe.mutationId;
			purchaseCounts[i] = _saleSyringes[i].purchaseCount;
		}

		PlayerPrefsX.SetIntArray(PREF_SALE_SYRINGE_IDS, mutationIds);
		PlayerPrefsX.SetIntArray(PREF_SALE_SYRINGE_PURCHASE_COUNTS, purchaseCounts);
		DateTimeUtils.SetPlayerPrefs(PREF_NEXT_SALE_TIME, _nextSaleTime);
	}

	/// <summary>
	/// The sale counts as seen once the shop is shown.
	/// </summary>
	private static void ClearNewSale()
	{
		if (!isNewSale)
			return;

		isNewSale = false;
		OnNewSaleToggled(false);
	}

	private static void OnNewSaleToggled(bool isShown)
	{
		if (newSaleToggledEvent != null)
			newSaleToggledEvent(isShown);
	}
	#endregion
}
