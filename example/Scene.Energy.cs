using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The energy shop (UIEnergy, BuyEnergyController): one slot per EnergyDatabase row in a grid,
	/// the back button (hidden while out of energy) and a stamina bar (UIStaminaBar) showing the
	/// same energy as UITop's bar. It stays active, with the stamina bar (they listen while
	/// enabled), and is hidden off screen at x -1000 with its panel off. The energy bar itself is
	/// UITop's (Scene.Hud).
	/// </summary>
	static void BuildEnergy()
	{
		UIEnergy energy = Obj("UIEnergy", uiRoot, -1000f, 0f).AddComponent<UIEnergy>();
		GameObject go = energy.gameObject;
		BuyEnergyController controller = go.AddComponent<BuyEnergyController>();
		GameObject panel = Panel(energy);
		Set(energy, "_buyEnergyPanelGO", panel);
		energy.energyMaskGO = Obj("Mask", panel, 0f, 0f, typeof(UISprite));
		Label(panel, "Title", "Energy", 0f, 500f);

		GameObject stamina = Obj("UIStaminaBar", go, 0f, 400f);
		UIStaminaBar staminaBar = stamina.AddComponent<UIStaminaBar>();
		Set(staminaBar, "_barSprite", Obj("StaminaFill", stamina, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>());
		Wire(stamina, staminaBar, "StaminaBarClick");

		energy.itemGrid = ScrollGrid(panel, 250f, 150f, out energy.scrollView);
		energy.prefabEnergySlotGO = BuildEnergySlotPrefab();

		energy.backGO = Button(panel, "BackButton", controller, "BuyEnergyDoneButtonPressed", 300f, 550f);

		panel.SetActive(false);
		Fill(energy);
	}

	/// <summary>
	/// An energy shop item: description and cost, dimmed through its sprite when set aside; a tap
	/// buys it.
	/// </summary>
	static GameObject BuildEnergySlotPrefab()
	{
		GameObject go = Obj("EnergySlot");
		EnergyItemSlot slot = go.AddComponent<EnergyItemSlot>();
		Set(slot, "_mySprite", go.AddComponent<UISprite>());
		Set(slot, "_descriptionLabel", Label(go, "Description", string.Empty, -100f, 0f));
		Set(slot, "_costLabel", Label(go, "Cost", string.Empty, 200f, 0f));
		Wire(go, slot, "BuyEnergyPressed");
		return Engine.Prefab(go);
	}
}
