using UnityEngine;

public static partial class Scene
{
	const float SHOP_PAGE_WIDTH = 720f;

	/// <summary>
	/// The paged shop (UIShops, J3-J5), at y -1000 until shown: a scroll view whose grid of pages
	/// (the syringe, coin and combo pages, a screen apart) is centred on one page at a time, the
	/// left and right arrows and the close button. The syringe page has a slot per syringe on
	/// sale, the coin page one per coin pack (Poop1-4), the combo page one per combo.
	/// </summary>
	static void BuildShop()
	{
		UIShops shops = Obj("UIShops", uiRoot, 0f, -1000f).AddComponent<UIShops>();
		GameObject panel = Panel(shops);

		GameObject scroll = Obj("ScrollView", panel, 0f, 0f, typeof(UIPanel));
		scroll.AddComponent<UIScrollView>();
		GameObject pages = Obj("Pages", scroll);
		UIGrid grid = pages.AddComponent<UIGrid>();
		grid.cellWidth = SHOP_PAGE_WIDTH;
		Set(shops, "_centerOnChild", pages.AddComponent<UICenterOnChild>());

		GameObject syringePage = Obj("SyringeShop", pages);
		UISyringeShop syringeShop = syringePage.AddComponent<UISyringeShop>();
		syringeShop.shopType = ShopType.Syringe;
		Label(syringePage, "Title", "Syringes", 0f, 450f);
		syringeShop._shopSlots = new UIShopSlot[4];
		for (int i = 0; i < syringeShop._shopSlots.Length; i++)
			syringeShop._shopSlots[i] = SyringeShopSlot(syringePage, "Slot" + (i + 1), 300f - i * 220f);

		UIShop coinShop = ShopPage(pages, "CoinShop", ShopType.Coin, "Coins", 4);
		UIShop comboShop = ShopPage(pages, "ComboShop", ShopType.Combo, "Combos", 3);
		Set(shops, "_syringeShop", syringeShop);
		Set(shops, "_coinShop", coinShop);
		Set(shops, "_comboShop", comboShop);
		Set(shops, "_shops", new UIShop[] { syringeShop, coinShop, comboShop });

		Set(shops, "_leftArrowGO", Button(panel, "LeftArrow", shops, "OnLeftClick", -320f, 0f));
		Set(shops, "_rightArrowGO", Button(panel, "RightArrow", shops, "OnRightClick", 320f, 0f));
		Set(shops, "_restorePurchaseButtonGO", Button(panel, "RestorePurchaseButton", shops, "OnRestorePurchasClick", 0f, -550f));
		Button(panel, "CloseButton", shops, "OnHideClick", 300f, 550f);

		panel.SetActive(false);
		Fill(shops);
	}

	/// <summary>
	/// A page of real-money slots (UIShop): title, price and the coin sign, locked once a one-off
	/// item is owned.
	/// </summary>
	static UIShop ShopPage(GameObject pages, string name, ShopType shopType, string title, int slots)
	{
		GameObject page = Obj(name, pages);
		UIShop shop = page.AddComponent<UIShop>();
		shop.shopType = shopType;
		Label(page, "Title", title, 0f, 450f);
		shop._shopSlots = new UIShopSlot[slots];
		for (int i = 0; i < slots; i++)
		{
			GameObject go = Obj("Slot" + (i + 1), page, 0f, 300f - i * 220f);
			UIShopSlot slot = go.AddComponent<UIShopSlot>();
			Wire(go, slot, "Pressed");
			ShopSlotParts(slot);
			shop._shopSlots[i] = slot;
		}
		return shop;
	}

	/// <summary>
	/// A syringe slot: name, fill colour, charges ("x1"), price, owned count and the holders of the
	/// body part's preview.
	/// </summary>
	static UISyringeShopSlot SyringeShopSlot(GameObject page, string name, float y)
	{
		GameObject go = Obj(name, page, 0f, y);
		UISyringeShopSlot slot = go.AddComponent<UISyringeShopSlot>();
		Wire(go, slot, "Pressed");
		ShopSlotParts(slot);
		Set(slot, "_productNameLabel", Label(go, "Name", string.Empty, -100f, 40f));
		Set(slot, "_amountLabel", Label(go, "Amount", string.Empty, -100f, -40f));
		Set(slot, "_ownedCounterLabel", Label(go, "Owned", string.Empty, -250f, 60f));
		Set(slot, "_syringeFillSprite", Sprite(Obj("SyringeFill", go, -250f, 0f)));
		GameObject preview = Obj("Preview", go, 200f, 0f);
		PreviewHolders(slot, preview, "_");
		return slot;
	}

	static void ShopSlotParts(UIShopSlot slot)
	{
		GameObject go = slot.gameObject;
		Set(slot, "_productTitleLabel", Label(go, "Title", string.Empty, 0f, 60f));
		Set(slot, "_costValue", Label(go, "Cost", string.Empty, 100f, -40f));
		GameObject currency = Obj("CurrencySprite", go, 40f, -40f, typeof(UISprite));
		Set(slot, "_currencySprite", currency.GetComponent<UISprite>());
		GameObject locked = Obj("Lock", go, 0f, 0f, typeof(UISprite));
		Label(locked, "Label", "Owned");
		locked.SetActive(false);
		Set(slot, "_lockGO", locked);
	}
}
