using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The menu's side panels: the sub-menu pages (J13), the settings (J12) and the input box of the
	/// redeem codes, and the accessory prefabs the sub-menu gives (the holders are on the pet).
	/// </summary>
	static void BuildSettings()
	{
		BuildSubMenu();
		BuildSettingsPanel();
		BuildInputBox();
		BuildAccessories();
	}

	/// <summary>
	/// UISubMenu, off screen at (-1000, -2000) until the menu's sub-menu button: one page at a time
	/// (Like us, Rate us, Claw machine), the arrows page round. Its close and claw machine buttons
	/// hide it and, as the menu's close does, go back to the game (GameMenuController).
	/// </summary>
	static void BuildSubMenu()
	{
		GameObject go = Obj("UISubMenu", uiRoot, -1000f, -2000f);
		UISubMenu subMenu = go.AddComponent<UISubMenu>();
		GameMenuController gameMenu = go.AddComponent<GameMenuController>();

		GameObject likeUs = Obj("LikeUsPanel", go);
		Label(likeUs, "Title", "Like us!", 0f, 200f);
		Button(likeUs, "LikeUsButton", subMenu, "LikeUsClick");
		GameObject rateUs = Obj("RateUsPanel", go);
		Label(rateUs, "Title", "Rate us!", 0f, 200f);
		Button(rateUs, "RateUsButton", subMenu, "RateUsClick");
		GameObject claw = Obj("ClawMachinePanel", go);
		Label(claw, "Title", "Claw machine", 0f, 200f);
		Wire(Button(claw, "ClawMachineButton", subMenu, "ClawMachineClick"), gameMenu, "BackToGameButtonPressed");
		foreach (GameObject page in new[] { likeUs, rateUs, claw })
		{
			subMenu.subPanels.Add(page.transform);
			page.SetActive(false);
		}

		Button(go, "LeftArrow", subMenu, "PreviousPanel", -300f, 0f);
		Button(go, "RightArrow", subMenu, "NextPanel", 300f, 0f);
		GameObject close = Button(go, "CloseButton", subMenu, "HideMe", 300f, 500f);
		Wire(close, gameMenu, "BackToGameButtonPressed");
	}

	/// <summary>
	/// UISettings, at y 1000 until shown: the title (three quick taps: redeem code), the audio and
	/// notification switches with their on/off marks, Play Games, rate us and the store link.
	/// </summary>
	static void BuildSettingsPanel()
	{
		UISettings settings = Obj("UISettings", uiRoot, 0f, 1000f).AddComponent<UISettings>();
		GameObject panel = Panel(settings);

		Label(Button(panel, "Title", settings, "OnTitleClick", 0f, 520f), "Label", "Settings");

		Switch(panel, settings, "AudioButton", "OnAudioClick", 400f, "Audio", "Sound", out settings.audioOnGO, out settings.audioOffGO);
		Switch(panel, settings, "EvolutionNotificationButton", "OnEvolutionNotificationClick", 300f, "Evolution", "Evolution reminder", out settings.evolutionOnGO, out settings.evolutionOffGO);
		Switch(panel, settings, "MutationNotificationButton", "OnMutationNotificationClick", 200f, "Mutation", "Mutation reminder", out settings.mutationOnGO, out settings.mutationOffGO);
		Switch(panel, settings, "EnergyNotificationButton", "OnEnergyNotificationClick", 100f, "LowEnergy", "Energy reminder", out settings.lowEnergyOnGO, out settings.lowEnergyOnOff);
		Switch(panel, settings, "VideoPoopNotificationButton", "OnVideoPoopNotificationLocalClick", 0f, "VideoPoop", "Video poop reminder", out settings.videoPoopOnGO, out settings.videoPoopOffGO);
		Button(panel, "NotificationButton", settings, "OnNotificationClick", 0f, -100f);

		// Android shows contentsGO; the iOS link is destroyed there.
		settings.contentsGO = Obj("Contents", panel);
		Button(settings.contentsGO, "LeaderboardsButton", settings, "OnLeaderboardsClick", -150f, -220f);
		Button(settings.contentsGO, "AchievementsButton", settings, "OnAchievementsClick", 150f, -220f);
		Button(settings.contentsGO, "RateUsButton", settings, "OnRateUsClick", -150f, -340f);
		Button(settings.contentsGO, "AndroidLinkButton", settings, "OnAndroidLinkClick", 150f, -340f);
		settings.linkContentsGO = Obj("LinkContents", panel);
		Button(settings.linkContentsGO, "IOSLinkButton", settings, "OnIOSLinkClick", 0f, -340f);

		Button(panel, "CloseButton", settings, "OnHideClick", 300f, 520f);
		panel.SetActive(false);
		Fill(settings);
	}

	/// <summary>
	/// A switch of the settings panel: a button with its on and off marks (labels label + On, Off).
	/// </summary>
	static void Switch(GameObject panel, UISettings settings, string name, string method, float y, string label, string text, out GameObject onGO, out GameObject offGO)
	{
		GameObject button = Button(panel, name, settings, method, 0f, y);
		onGO = Label(button, label + "On", text + ": on").gameObject;
		offGO = Label(button, label + "Off", text + ": off").gameObject;
	}

	/// <summary>
	/// UIInputBox (the redeem code): title, subtitle, the text field and the confirm button.
	/// </summary>
	static void BuildInputBox()
	{
		UIInputBox box = Obj("UIInputBox", uiRoot).AddComponent<UIInputBox>();
		GameObject panel = Panel(box);
		Set(box, "_titleLabel", Label(panel, "Title", string.Empty, 0f, 200f));
		Set(box, "_subtitleLabel", Label(panel, "Subtitle", string.Empty, 0f, 130f));
		Set(box, "_textLabel", Label(panel, "Text", string.Empty, 0f, 0f));
		UIInput input = Obj("Input", panel, 0f, 0f).AddComponent<UIInput>();
		input.label = Label(input.gameObject, "Label", string.Empty);
		input.onChange.Add(new EventDelegate(box, "OnInputChange"));
		Set(box, "_textInput", input);
		GameObject confirm = Button(panel, "ConfirmButton", box, "OnConfirmClick", 100f, -150f);
		confirm.AddComponent<UISprite>();
		Label(confirm, "Label", "OK");
		Set(box, "_confirmButtonGO", confirm);
		Label(Button(panel, "CloseButton", box, "OnHideClick", -100f, -150f), "Label", "Cancel");
		panel.SetActive(false);
		Fill(box);
	}

	/// <summary>
	/// Prefabs/Accessories/Cigar and Glasses (AccessoriesHandler), blank art.
	/// </summary>
	static void BuildAccessories()
	{
		foreach (string name in new[] { "Cigar", "Glasses" })
		{
			GameObject accessory = Obj(name);
			Sprite(accessory);
			Engine.Prefab(accessory, "Prefabs/Accessories/" + name);
		}
	}
}
