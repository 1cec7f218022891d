using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The death screens: the diagnosis screen (UIDiagnosis) and the ending panel (UIEndingPanel).
	/// </summary>
	static void BuildDeath()
	{
		UIDiagnosis diagnosis = BuildDiagnosis();
		BuildEndingPanel(diagnosis);
	}

	/// <summary>
	/// The diagnosis screen, shown when the pet is Dead: cause and text, the album slide show, the
	/// share, revive and restart buttons, and the revive panel (video or coins). It stays active
	/// (it listens while enabled) and is hidden off screen at (2000, -2000) with its panel off.
	/// </summary>
	static UIDiagnosis BuildDiagnosis()
	{
		UIDiagnosis diagnosis = Obj("UIDiagnosis", uiRoot, 2000f, -2000f).AddComponent<UIDiagnosis>();
		GameObject panel = Panel(diagnosis);
		diagnosis.titleLabel = Label(panel, "Title", string.Empty, 0f, 450f);
		diagnosis.descriptionLabel = Label(panel, "Description", string.Empty, 0f, 350f);
		diagnosis.imageTexture = Obj("Image", panel, 0f, 50f).AddComponent<UITexture>();

		diagnosis.restartButtonGO = Button(panel, "RestartButton", diagnosis, "OnRestartClick", 200f, -400f);
		diagnosis.restartButtonLabel = Label(diagnosis.restartButtonGO, "RestartLabel", "Restart");
		diagnosis.remainingPetCountLabel = Label(diagnosis.restartButtonGO, "RemainingPetCount", string.Empty, 60f, 60f);
		diagnosis.restartAnim = Anim(diagnosis.restartButtonGO, "Restart");
		GameObject revive = Button(panel, "ReviveButton", diagnosis, "OnShowRevivePanelClick", -200f, -400f);
		diagnosis.reviveButtonLabel = Label(revive, "ReviveLabel", string.Empty);
		Button(panel, "ShareButton", diagnosis, "OnShareClick", 0f, -550f);
		// The menu opens from here too (GameMenuController allows it outside the Game state);
		// closing it on a dead pet shows the ending panel.
		Button(panel, "MenuButton", panel.AddComponent<GameMenuController>(), "GameMenuButtonPressed", 300f, 550f);

		diagnosis.revivePanelGO = Obj("RevivePanel", panel, 0f, -100f);
		GameObject video = Button(diagnosis.revivePanelGO, "VideoReviveButton", diagnosis, "OnVideoReviveClick", -150f, 0f);
		diagnosis.videoReviveSprite = video.AddComponent<UISprite>();
		diagnosis.videoReviveLabel = Label(video, "VideoReviveLabel", string.Empty);
		diagnosis.videoReviveRemainingLabel = Label(video, "VideoReviveRemaining", string.Empty, 0f, -60f);
		GameObject pay = Button(diagnosis.revivePanelGO, "PayReviveButton", diagnosis, "OnPayReviveClick", 150f, 0f);
		diagnosis.payReviveSprite = pay.AddComponent<UISprite>();
		diagnosis.payReviveLabel = Label(pay, "PayReviveLabel", string.Empty);
		Button(diagnosis.revivePanelGO, "CloseButton", diagnosis, "OnHideRevivePanelClick", 250f, 200f);
		diagnosis.revivePanelGO.SetActive(false);

		// The back key does not hide it: hidden, nothing brings it back to a dead pet.
		Set(diagnosis, "_allowBackPressed", false);
		panel.SetActive(false);
		Fill(diagnosis);
		return diagnosis;
	}

	/// <summary>
	/// The ending panel, shown on GameEnd (the menu closed while the pet is dead): pet number,
	/// score, high score and the test tubes (lives); its revive and new-pet buttons are the
	/// diagnosis screen's. The mask shows with the panel (under it).
	/// </summary>
	static void BuildEndingPanel(UIDiagnosis diagnosis)
	{
		UIEndingPanel ending = Obj("UIEndingPanel", uiRoot).AddComponent<UIEndingPanel>();
		GameObject panel = Obj("ScorePanel", ending.gameObject);
		Set(ending, "_scorePanelGO", panel);
		ending.maskGO = Obj("Mask", panel, 0f, 0f, typeof(UISprite));
		Set(ending, "_petNumberLabel", Label(panel, "PetNumber", string.Empty, 0f, 450f));
		Set(ending, "_scoreLabel", Label(panel, "Score", string.Empty, 0f, 300f));
		Set(ending, "_highscoreLabel", Label(panel, "HighScore", string.Empty, 0f, 200f));

		GameObject tubes = Obj("TestTubes", panel, 0f, 50f);
		Set(ending, "_testTubeFillSprite", tubes.AddComponent<UISprite>());
		Set(ending, "_testTubeCountLabel", Label(tubes, "TestTubeCount", string.Empty, 60f, 0f));

		GameObject video = Button(panel, "VideoReviveButton", diagnosis, "OnVideoReviveClick", -200f, -200f);
		Set(ending, "_videoRewardSprite", video.AddComponent<UISprite>());
		Set(ending, "_videoRewardLabel", Label(video, "VideoRewardLabel", string.Empty));
		GameObject pay = Button(panel, "PayReviveButton", diagnosis, "OnPayReviveClick", 200f, -200f);
		Set(ending, "_reviveCostLabel", Label(pay, "ReviveCost", string.Empty));
		GameObject newPet = Button(panel, "NewPetButton", diagnosis, "OnRestartClick", 0f, -400f);
		Set(ending, "_newPetLabel", Label(newPet, "NewPetLabel", "New Brian"));
		Button(panel, "CloseButton", ending, "HideEndingPanel", 300f, 550f);

		panel.SetActive(false);
		Set(ending, "panelGO", panel);
		Fill(ending);
	}
}
