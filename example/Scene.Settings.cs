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
		GameObject panel = Obj("Panel", settings.gameObject);
		Set(settings, "panelGO", panel);

		Label(Button(panel, "Title", settings, "OnTitleClick", 0f, 520f), "Label", "Settings");

		GameObject audio = Button(panel, "AudioButton", settings, "OnAudioClick", 0f, 400f);
		settings.audioOnGO = Label(audio, "AudioOn", "Sound: on").gameObject;
		settings.audioOffGO = Label(audio, "AudioOff", "Sound: off").gameObject;
		GameObject evolution = Button(panel, "EvolutionNotificationButton", settings, "OnEvolutionNotificationClick", 0f, 300f);
		settings.evolutionOnGO = Label(evolution, "EvolutionOn", "Evolution reminder: on").gameObject;
		settings.evolutionOffGO = Label(evolution, "EvolutionOff", "Evolution reminder: off").gameObject;
		GameObject mutation = Button(panel, "MutationNotificationButton", settings, "OnMutationNotificationClick", 0f, 200f);
		settings.mutationOnGO = Label(mutation, "MutationOn", "Mutation reminder: on").gameObject;
		settings.mutationOffGO = Label(mutation, "MutationOff", "Mutation reminder: off").gameObject;
		GameObject energy = Button(panel, "EnergyNotificationButton", settings, "OnEnergyNotificationClick", 0f, 100f);
		settings.lowEnergyOnGO = Label(energy, "LowEnergyOn", "Energy reminder: on").gameObject;
		settings.lowEnergyOnOff = Label(energy, "LowEnergyOff", "Energy reminder: off").gameObject;
		GameObject videoPoop = Button(panel, "VideoPoopNotificationButton", settings, "OnVideoPoopNotificationLocalClick", 0f, 0f);
		settings.videoPoopOnGO = Label(videoPoop, "VideoPoopOn", "Video poop reminder: on").gameObject;
		settings.videoPoopOffGO = Label(videoPoop, "VideoPoopOff", "Video poop reminder: off").gameObject;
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
	/// UIInputBox (the redeem code): title, subtitle, the text field and the confirm button.
	/// </summary>
	static void BuildInputBox()
	{
		UIInputBox box = Obj("UIInputBox", uiRoot).AddComponent<UIInputBox>();
		GameObject panel = Obj("Panel", box.gameObject);
		Set(box, "panelGO", panel);
		Set(box, "_titleLabel", Label(panel, "Title", string.Empty, 0f, 200f));
		Set(box, "_subtitleLabel", Label(panel, "Subtitle", string.Empty, 0f, 130f));
		Set(box, "_textLabel", Label(panel, "Text", string.Empty, 0f, 0f));
		UIInput input = Obj("Input", panel, 0f, 0f).AddComponent<UIInput>();
		input.label = Label(input.gameObject, "Label", string.Empty);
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
