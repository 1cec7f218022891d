using Xunit;

/// <summary>
/// The tutorial: a fresh game leads through the five needs (Boredom, Hygene, Sleep, Hunger,
/// Sickness) to the 20 free coins, the info overlay and the HUD buttons; the skip button ends it
/// at once; a finished tutorial is kept in the save.
/// </summary>
public class TutorialTests
{
	const string SLOT = "UIRoot/UISyringes/Panel/ScrollView/Grid/SyringeSlot_C_00";

	[Fact]
	public void TheFiveNeedsInOrderLeadToTheRewardAndTheButtons()
	{
		using (var game = new GameHarness())
		{
			game.Run("wait 10");
			Assert.Equal("Boredom", CurrentTutorial(game));
			Assert.False(game.Eval(() => UnityEngine.GameObject.Find("PoopButton") != null));
			PatUntilMet(game);

			WaitForNeed(game, "HygeneSystem");
			Assert.Equal("Hygene", CurrentTutorial(game));
			game.Run("wait 2", "tap Shower");
			NeedsTests.WaitForState(game, "Clean");
			game.Run("tap Shower");

			WaitForNeed(game, "SleepSystem");
			Assert.Equal("Sleep", CurrentTutorial(game));
			game.Run("wait 1", "tap LightSwitch");
			NeedsTests.WaitForState(game, "Awakening");
			game.Run("tap LightSwitch");

			WaitForNeed(game, "HungerSystem");
			Assert.Equal("Hunger", CurrentTutorial(game));
			game.Run("wait 2", "drag FoodTube 1.7 -1");
			WaitForNeed(game, "SyringeSystem");
			Assert.Equal("Sickness", CurrentTutorial(game));

			// The syringe picker opens: use the first syringe, inject it, answer the reminder.
			game.Run("wait 3", "tap " + SLOT, "wait 0.5", "tap " + SLOT + "/UseButton", "wait 1", "drag Syringe 0 -5", "wait 1");
			Assert.True(game.Eval(() => TutorialManager.IsTutorialComplete(TutorialType.Sickness)));
			game.Run("tap UIRoot/UIMessageBox/Panel/CancelButton");

			Assert.Contains("Status: Tutorial Complete", game.Run("wait 2.5", "show"));
			string reward = game.Run("wait 2", "show");
			Assert.Contains("Status: Free 20[Poop]", reward);
			string done = game.Run("wait 10", "show");
			Assert.Equal(20, game.Eval(() => MoneyManager.coins));
			Assert.Contains("coins 20", done);
			Assert.True(game.Eval(() => TutorialManager.areAllTutorialsCompleted));
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, game.Eval(() => ServerGameSave.instance.finishedTutorials.ToArray()));

			// The info overlay shows (time stopped), the Reward step is done, the skinner box unlocked.
			Assert.True(game.Eval(() => UnityEngine.GameObject.Find("UIRoot/UIInfo/Panel") != null));
			Assert.Equal(0f, game.Eval(() => UnityEngine.Time.timeScale));
			Assert.True(game.Eval(() => TutorialManager.IsTutorialComplete(TutorialType.Reward)));
			Assert.True(game.Eval(() => SkinnerManager.isSkinnerUnlocked));
			Assert.True(game.Eval(() => PlayGameGameManager.isAuthenticated));

			// Closed, the game goes on with the next need; once it is met the HUD buttons show.
			game.Run("tap UIRoot/UIInfo/Panel/CloseButton");
			WaitForNeed(game, "SleepSystem");
			game.Run("wait 1", "tap LightSwitch");
			NeedsTests.WaitForState(game, "Awakening");
			string after = game.Run("tap LightSwitch", "wait 1.5", "show");
			Assert.Contains("UIRoot/UIActionButtons/PoopButton", after);
			Assert.Contains("UIRoot/UITop/InfoButton", after);
			Assert.Equal(62f, game.Eval(() => UnityEngine.GameObject.Find("MenuButtons").transform.localPosition.y));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void TheSkipButtonCompletesTheTutorialAndReloadsTheScene()
	{
		using (var game = new GameHarness())
		{
			game.Run("wait 2");
			string shown = game.Run("tap UIRoot/UITop/SkipTutorialButton", "wait 2", "show");

			Assert.True(game.Eval(() => TutorialManager.areAllTutorialsCompleted));
			Assert.Equal(7, game.Eval(() => ServerGameSave.instance.finishedTutorials.Count));
			Assert.False(game.Eval(() => RewardManager.isFirstReward));
			Assert.True(game.Eval(() => SkinnerManager.isSkinnerUnlocked));
			// The reloaded scene runs no tutorial and shows the buttons the tutorial kept hidden.
			Assert.False(game.Eval(() => UnityEngine.Object.FindObjectOfType<TutorialManager>() != null));
			Assert.Contains("UIRoot/UIActionButtons/PoopButton", shown);
			Assert.Contains("UIRoot/UITop/InfoButton", shown);
			Assert.Equal(62f, game.Eval(() => UnityEngine.GameObject.Find("MenuButtons").transform.localPosition.y));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void AFinishedTutorialIsNotRunAgainOnTheNextRun()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.Run("wait 10");
			PatUntilMet(game);
			Assert.Equal("Hygene", CurrentTutorial(game));

			game = game.Restart();

			game.Run("wait 1");
			Assert.True(game.Eval(() => TutorialManager.IsTutorialComplete(TutorialType.Boredom)));
			Assert.Equal("Hygene", CurrentTutorial(game));
		}
		finally
		{
			game.Dispose();
		}
	}

	static string CurrentTutorial(GameHarness game)
	{
		return game.Eval(() => TutorialManager.GetCurrentTutorialType().ToString());
	}

	/// <summary>
	/// Pats the bored pet once a second until the need is met.
	/// </summary>
	static void PatUntilMet(GameHarness game)
	{
		for (int i = 0; i < 5 && game.Eval(() => MyPet.ai.currentNeed is BoredomSystem); i++)
			game.Run("tap Pet", "wait 1");
		Assert.True(game.Eval(() => TutorialManager.IsTutorialComplete(TutorialType.Boredom)));
	}

	static void WaitForNeed(GameHarness game, string needSystem)
	{
		for (int i = 0; i < 60 && game.Eval(() => MyPet.ai.currentNeed == null ? null : MyPet.ai.currentNeed.GetType().Name) != needSystem; i++)
			game.Run("wait 0.5");
		Assert.Equal(needSystem, game.Eval(() => MyPet.ai.currentNeed == null ? null : MyPet.ai.currentNeed.GetType().Name));
	}
}
