using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The syringe storage (UISyringes), hidden until the syringe button or a sickness opens it:
	///   UISyringes/Panel/ScrollView/Grid/SyringeSlot_&lt;rarity&gt;_&lt;nn&gt;(Clone) (C/B/A a syringe, Y empty, Z locked)
	///     UseButton, SellAllButton ("SELL X n"), SellOneButton (hidden by the slot)
	///   UISyringes/Panel/HideButton closes it (not in Use mode).
	/// The syringe button (UIBottom/MenuButtons/SyringeButton) shows mutations/max and opens it.
	/// </summary>
	static void BuildSyringes()
	{
		UISyringes syringes = Obj("UISyringes", uiRoot).AddComponent<UISyringes>();
		GameObject panel = Panel(syringes);
		syringes.scrollView = Obj("ScrollView", panel, 0f, 100f, typeof(UIPanel)).AddComponent<UIScrollView>();
		UIGrid grid = Obj("Grid", syringes.scrollView.gameObject, -240f, 250f).AddComponent<UIGrid>();
		grid.maxPerLine = 4;
		grid.cellWidth = 160f;
		grid.cellHeight = 200f;
		syringes.grid = grid;
		syringes.centerOnChild = grid.gameObject.AddComponent<UICenterOnChild>();
		syringes.descLabel = Label(panel, "Description", string.Empty, 0f, -450f);
		syringes.hideButtonGO = Button(panel, "HideButton", syringes, "OnBackButtonClick", 0f, -550f);
		Label(syringes.hideButtonGO, "Label", "Back");
		syringes.prefab = SyringeSlotPrefab();
		panel.SetActive(false);
		Fill(syringes);

		GameObject button = uiRoot.transform.Find("UIBottom/MenuButtons/SyringeButton").gameObject;
		Box(button, 100f, 100f);
		UISyringeButton syringeButton = button.AddComponent<UISyringeButton>();
		syringeButton.countLabel = Label(button, "Count", string.Empty, 0f, -50f);
		syringeButton.scaleAnim = Anim(button, "SyringeButtonScale");
	}

	/// <summary>
	/// A storage slot (UISyringeSlot): tap it (NGUI OnClick) for its sub-buttons, Use and
	/// "SELL X n"; its name, charges and the preview of the part in the holders.
	/// </summary>
	static GameObject SyringeSlotPrefab()
	{
		GameObject go = Obj("SyringeSlot");
		go.layer = LayerMask.NameToLayer(LAYER_UI);
		Box(go, 150f, 180f);
		UISyringeSlot slot = go.AddComponent<UISyringeSlot>();
		slot.nameLabel = Label(go, "Name", string.Empty, 0f, 70f);
		slot.borderSprite = Obj("Border", go, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		slot.lockSprite = Obj("Lock", go, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		slot.chargeCounterGO = Obj("ChargeCounter", go, 40f, -60f);
		slot.chargeCountLabel = Label(slot.chargeCounterGO, "Charges", string.Empty);
		slot.infinityGO = Obj("Infinity", slot.chargeCounterGO, 0f, 0f, typeof(UISprite));
		slot.iconGO = Obj("Icon", go);
		slot.fillSR = Sprite(Obj("Fill", slot.iconGO), "SyringeFill");
		PreviewHolders(slot, slot.iconGO, "");

		// The sub-buttons, hidden until the slot is tapped.
		slot.primaryButtonGO = Button(go, "UseButton", slot, "OnUseClick", 0f, -40f);
		Label(slot.primaryButtonGO, "Label", "Use");
		slot.button1GO = Button(go, "SellOneButton", slot, "OnSellSingleClick", 0f, -100f);
		slot.button1ValueLabel = Label(slot.button1GO, "Value", string.Empty);
		slot.button2GO = Button(go, "SellAllButton", slot, "OnSellAllClick", 0f, -70.4f);
		slot.button2TextLabel = Label(slot.button2GO, "Text", string.Empty);
		slot.button2ValueLabel = Label(slot.button2GO, "Value", string.Empty, 0f, -25f);
		slot.primaryButtonGO.SetActive(false);
		slot.button1GO.SetActive(false);
		slot.button2GO.SetActive(false);
		Fill(slot);
		return Engine.Prefab(go);
	}
}
