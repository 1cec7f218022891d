using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The skinner box (J18, unlocked when the tutorial ends): the box that drops in the world
	/// (SkinnerBox), its button on the bottom bar with the countdown and "OPEN" (UISkinnerButton),
	/// the pop-up of a won syringe (UISkinnerSyringePopUp) and the boost's timer slot among the
	/// HUD timers (UISkinnerTimedSlot; tap it for the shop's skinner page).
	/// </summary>
	static void BuildSkinner()
	{
		// Camera-local, so the box drops beside the pet wherever he is; hidden until dropped.
		GameObject skinnerBox = Obj("SkinnerBox", _mainCameraGO);
		skinnerBox.transform.localPosition = new Vector3(-2.5f, -2f, 10f);
		GameObject box = Obj("Box", skinnerBox);
		Sprite(box);
		Set(skinnerBox.AddComponent<SkinnerBox>(), "_boxGO", box);

		// The bottom bar shows and hides the button (UIBottom.skinnerButtonGO); NGUI sends OnClick.
		GameObject button = uiRoot.transform.Find("UIBottom").GetComponent<UIBottom>().skinnerButtonGO;
		Anim(button, "SkinnerReady");
		Box(button, 100f, 100f);
		button.AddComponent<UISkinnerButton>().timerLabel = Label(button, "Timer", string.Empty, 0f, 60f);

		BuildSkinnerSyringePopUp();

		// The boost's slot, among the HUD timers; shown while the boost lasts.
		Transform timers = uiRoot.transform.Find("UITimedSlots");
		GameObject slotGO = Obj("SkinnerTimedSlot", timers.Find("Grid").gameObject);
		Box(slotGO, 100f, 100f);
		UISkinnerTimedSlot slot = slotGO.AddComponent<UISkinnerTimedSlot>();
		Set(slot, "_timerLabel", Label(slotGO, "Time", string.Empty, 0f, 40f));
		Set(slot, "_progressSprite", Obj("Progress", slotGO, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>());
		slotGO.SetActive(false);
		Set(timers.GetComponent<UITimedSlots>(), "_skinnerSlot", slot);
	}

	/// <summary>
	/// The won syringe over the box: its name, fill colour and a preview of the part in the
	/// holders of its type. Hidden until a box holds a syringe.
	/// </summary>
	static void BuildSkinnerSyringePopUp()
	{
		UISkinnerSyringePopUp popUp = Obj("UISkinnerSyringePopUp", uiRoot).AddComponent<UISkinnerSyringePopUp>();
		GameObject item = Obj("SyringeItem", popUp.gameObject);
		Set(popUp, "_syringeItemGO", item);
		Set(popUp, "_fillSprite", Sprite(Obj("Fill", item)));
		Set(popUp, "_nameLabel", Label(item, "Name", string.Empty, 0f, -80f));
		PreviewHolders(popUp, item, "_");
		item.SetActive(false);
	}
}
