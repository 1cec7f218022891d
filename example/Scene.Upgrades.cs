using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The menu's upgrade page (UIUpgrade, J15) on Scene.Menu's UpgradePanel (off screen at x 1000
	/// until the menu's upgrade button): a scroll view with a grid of slots, one per UpgradeDatabase
	/// row, and a back button. The boost panel of a running upgrade sits on the menu's panel, hidden until
	/// the upgrade button is tapped while one runs.
	/// </summary>
	static void BuildUpgrades()
	{
		GameObject go = menuUpgradePanel;
		UIUpgrade upgrade = go.AddComponent<UIUpgrade>();
		UIMenu menu = go.transform.parent.GetComponent<UIMenu>();

		Label(go, "Title", "Upgrades", 0f, 520f);
		upgrade.itemGrid = ScrollGrid(go, 420f, 130f, out upgrade.scrollView);
		upgrade.slotPrefab = UpgradeSlotPrefab();
		Button(go, "BackButton", menu, "HideUpgradeMenu", 300f, 520f);

		GameObject boost = Obj("BoostPanel", menu.transform.Find("Panel").gameObject);
		upgrade.boostPanelGO = boost;
		upgrade.upgradeNameLabel = Label(boost, "UpgradeName", string.Empty, 0f, 150f);
		upgrade.boostTimerLabel = Label(boost, "BoostTimer", string.Empty, 0f, 50f);
		upgrade.boostCostLabel = Label(Button(boost, "BoostButton", upgrade, "BoostPressed", 0f, -100f), "BoostCost", string.Empty);
		Button(boost, "CloseButton", upgrade, "ToggleBoostPanel", 250f, 250f, false);
		boost.SetActive(false);
	}

	/// <summary>
	/// The upgrade slot (UIUpgradeSlot): name, icon, level bar, price and the buy button.
	/// </summary>
	static GameObject UpgradeSlotPrefab()
	{
		GameObject go = Obj("UpgradeSlot");
		UIUpgradeSlot slot = go.AddComponent<UIUpgradeSlot>();
		slot.nameLabel = Label(go, "Name", string.Empty, -150f, 30f);
		slot.iconSprite = Obj("Icon", go, -300f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		slot.barSprite = Obj("LevelBar", go, -150f, -30f, typeof(UISprite)).GetComponent<UISprite>();
		GameObject button = Button(go, "BuyButton", slot, "DoUpgrade", 220f, 0f);
		slot.buttonSprite = button.AddComponent<UISprite>();
		slot.priceLabel = Label(button, "Price", string.Empty);
		return Engine.Prefab(go);
	}
}
