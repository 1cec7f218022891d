using UnityEngine;

public static partial class Scene
{
	/// <summary>The UI root of the scene being built; panels go under it.</summary>
	public static GameObject uiRoot { get; private set; }

	/// <summary>
	/// NGUI's root, away from the world (no world ray or collider reaches it), with the UI camera.
	/// Under it local positions are pixels of the 720 x 1280 screen, from its centre.
	/// </summary>
	static void BuildUIRoot()
	{
		uiRoot = Obj("UIRoot", null, 0f, -1000f, typeof(UIRoot));
		uiRoot.layer = LayerMask.NameToLayer(LAYER_UI);
		uiRoot.transform.localScale = Vector3.one * (2f / 1280f);

		GameObject uiCamera = Obj("UICamera", uiRoot);
		uiCamera.transform.localPosition = new Vector3(0f, 0f, -1000f);
		Camera camera = uiCamera.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		uiCamera.AddComponent<UICamera>();
	}

	/// <summary>
	/// The HUD: status, coins and score (UIGameplay), the emotion bubble (UIEmotion), hints, the
	/// top and bottom bars, the action buttons, the info overlay and the layer of pop-ups.
	/// </summary>
	static void BuildHud()
	{
		BuildGameplay();
		BuildEmotion();
		Fill(Obj("UIHints", uiRoot).AddComponent<UIHints>());
		BuildTop();
		BuildBottom();
		BuildActionButtons();
		BuildInfo();
		Obj("UIPopUps", uiRoot).AddComponent<UIPopUps>();
	}

	static void BuildGameplay()
	{
		UIGameplay gameplay = Obj("UIGameplay", uiRoot, 0f, 480f).AddComponent<UIGameplay>();
		GameObject go = gameplay.gameObject;

		// The status bar and the exp bar swap places (y 80 shown, -50 hidden) when a status comes.
		gameplay.statsBarGO = Obj("StatusBar", go, 0f, -50f);
		gameplay._statsLabel = Label(gameplay.statsBarGO, "Status", string.Empty);
		gameplay._poopIconGO = Obj("PoopIcon", gameplay.statsBarGO, 200f, 0f, typeof(UISprite));
		gameplay.expBarGO = Obj("ExpBar", go, 0f, 80f);
		gameplay.expFillSprite = Obj("ExpFill", gameplay.expBarGO, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		gameplay.scoreLabel = Label(gameplay.expBarGO, "Score", string.Empty);
		gameplay.scoreAnim = Anim(gameplay.scoreLabel.gameObject, "ScoreBump");
		gameplay.coinValueLabel = Label(go, "Coins", string.Empty, 250f, 80f);
		gameplay.coinsAnim = Anim(gameplay.coinValueLabel.gameObject, "CoinsBump");
		gameplay.nightMaskSprite = Obj("NightMask", go, 0f, -480f, typeof(UISprite)).GetComponent<UISprite>();
		gameplay.nightMaskSprite.enabled = false;
		gameplay.levelupAnim = Anim(Obj("LevelUp", go), "LevelUp");
		Fill(gameplay);
	}

	static void BuildEmotion()
	{
		GameObject emotion = Obj("UIEmotion", uiRoot, -200f, 200f);
		Anim(emotion, "IntroBubble", "HideBubble");
		UIEmotion uiEmotion = emotion.AddComponent<UIEmotion>();
		uiEmotion.spriteEmoticon = Sprite(Obj("Emoticon", emotion), "none");
		Fill(uiEmotion);
	}

	static void BuildTop()
	{
		UITop top = Obj("UITop", uiRoot, 0f, 580f).AddComponent<UITop>();
		GameObject go = top.gameObject;
		top.barGO = Obj("EnergyBar", go, -200f, 0f);
		Anim(top.barGO, "LowEnergy", "EnergyIdle");
		Wire(top.barGO, top, "OnEnergyBarClick");
		top.energyBarSprite = Obj("EnergyFill", top.barGO, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		top.coinsTF = Button(go, "CoinsButton", top, "OnCoinsClick", 250f, 0f).transform;
		top.distanceTF = Obj("Distance", go).transform;
		top.distanceLabel = Label(top.distanceTF.gameObject, "DistanceLabel", string.Empty);
		top.furthestDistanceLabel = Label(top.distanceTF.gameObject, "FurthestDistanceLabel", string.Empty, 0f, -40f);
		Wire(top.furthestDistanceLabel.gameObject, top, "OnFurthestDistanceClick");
		top.altitudeLabel = Label(go, "AltitudeLabel", string.Empty, 0f, -80f);
		top.rewardIndicatorGO = Obj("RewardIndicator", top.distanceTF.gameObject, 150f, 0f);
		top.rewardDistanceLabel = Label(top.rewardIndicatorGO, "RewardDistanceLabel", string.Empty);
		top.rewardTypeLabel = Label(top.rewardIndicatorGO, "RewardTypeLabel", string.Empty, 0f, -30f);
		top.infoButtonGO = Button(go, "InfoButton", top, "OnInfoClick", 320f, -80f);
		Button(go, "CameraButton", top, "OnCameraClick", -320f, -80f);
		Button(go, "SkipTutorialButton", top, "OnSkipTutorialClick", 320f, -160f);
		Button(go, "TopHiddenButton", top, "OnTopHiddenButtonClick", -320f, 0f);
		Fill(top);
	}

	static void BuildBottom()
	{
		UIBottom bottom = Obj("UIBottom", uiRoot, 0f, -650f).AddComponent<UIBottom>();
		GameObject go = bottom.gameObject;
		bottom.handbookButtonGO = Button(go, "HandbookButton", bottom, "OnHandbookClick", -300f, 0f);
		bottom.handbookGuideGO = Obj("HandbookGuide", bottom.handbookButtonGO, 0f, 80f, typeof(UISprite));
		// Slid between y 62 (shown) and y -48 (hidden) by UIBottom: on screen at -588, below it at -698.
		GameObject menuButtons = Obj("MenuButtons", go, 0f, -48f);
		bottom.menuButtonsHolderTF = menuButtons.transform;
		Button(menuButtons, "MenuButton", bottom, "OnMenuClick", 0f, 0f);
		bottom.syringeButtonGO = Obj("SyringeButton", menuButtons, 150f, 0f);
		bottom.skinnerButtonGO = Obj("SkinnerButton", menuButtons, -150f, 0f);
		Fill(bottom);
	}

	static void BuildActionButtons()
	{
		UIActionButtons actions = Obj("UIActionButtons", uiRoot, 300f, -400f).AddComponent<UIActionButtons>();
		GameObject go = actions.gameObject;
		actions.poopButtonGO = Button(go, "PoopButton", actions, "OnPoopBoostClick");
		actions.poopFillSprite = Obj("PoopFill", actions.poopButtonGO, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		actions.poopLabel = Label(actions.poopButtonGO, "PoopLabel", string.Empty, 0f, -60f);
		actions.moveButtonGO = Button(go, "MoveButton", actions, "OnMoveClick", 0f, 150f);
		Fill(actions);
	}

	/// <summary>
	/// The info overlay (UITop's info button, the end of the tutorial): hidden until shown.
	/// </summary>
	static void BuildInfo()
	{
		UIInfo info = Obj("UIInfo", uiRoot).AddComponent<UIInfo>();
		GameObject panel = Panel(info);
		info.skinnerInfoGO = Obj("SkinnerInfo", panel, 0f, 150f, typeof(UISprite));
		info.movementInfoGO = Obj("MovementInfo", panel, 0f, -150f, typeof(UISprite));
		Button(panel, "CloseButton", info, "OnToggleClick", 0f, -450f);
		panel.SetActive(false);
		Fill(info);
	}
}
