using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The HUD timer slots (UITimedSlots) on the left: one MutationTimedSlot(Clone) per growing seed
	/// (time left, coins to finish now; tap it to finish early) and the EvolutionTimedSlot while an
	/// evolution is scheduled. Also the LevelManager, which schedules the evolutions.
	/// </summary>
	static void BuildTimers()
	{
		Obj("LevelManager").AddComponent<LevelManager>();

		UITimedSlots timedSlots = Obj("UITimedSlots", uiRoot, -300f, 350f).AddComponent<UITimedSlots>();
		UIGrid grid = Obj("Grid", timedSlots.gameObject).AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 120f;
		Set(timedSlots, "_itemGrid", grid);
		Set(timedSlots, "_mutationSlotPrefabGO", MutationTimedSlotPrefab());

		GameObject evolution = Obj("EvolutionTimedSlot", grid.gameObject);
		Box(evolution, 100f, 100f);
		UIEvolutionTimedSlot evolutionSlot = evolution.AddComponent<UIEvolutionTimedSlot>();
		TimedSlotParts(evolutionSlot);
		Set(evolutionSlot, "_evolutionCostLabel", Label(evolution, "Cost", string.Empty, 0f, -40f));
		evolution.SetActive(false);
		Set(timedSlots, "_evolutionSlot", evolutionSlot);
	}

	/// <summary>
	/// A mutation timer: time left, progress, coins to finish now and the preview of the part.
	/// </summary>
	static GameObject MutationTimedSlotPrefab()
	{
		GameObject go = Obj("MutationTimedSlot");
		go.layer = LayerMask.NameToLayer(LAYER_UI);
		Box(go, 100f, 100f);
		UIMutionTimedSlot slot = go.AddComponent<UIMutionTimedSlot>();
		TimedSlotParts(slot);
		Set(slot, "_mutationCostLabel", Label(go, "Cost", string.Empty, 0f, -40f));
		Fill(slot);
		return Engine.Prefab(go);
	}

	static void TimedSlotParts(UITimedItemSlot slot)
	{
		Set(slot, "_timerLabel", Label(slot.gameObject, "Time", string.Empty, 0f, 40f));
		Set(slot, "_progressSprite", Obj("Progress", slot.gameObject, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>());
	}
}
