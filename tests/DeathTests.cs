using UnityEngine;
using Xunit;

/// <summary>
/// The pet dies: the diagnosis screen, revive (free, coins, video), restart with a new pet
/// (lives), the ending panel and a relaunch on a saved death.
/// </summary>
public class DeathTests
{
	const string DIAGNOSIS = "UIRoot/UIDiagnosis/Panel/";
	const string BOX = "UIRoot/UIMessageBox/Panel/";

	/// <summary>
	/// The tutorials done (the skip button), then the pet dies of starvation and the diagnosis
	/// screen comes up.
	/// </summary>
	static void Starve(GameHarness game)
	{
		game.SkipTutorial();
		game.Do(() => MyPet.ai.DoDie(DiagnosisType.Starvation, false));
		game.Run("wait 4");
	}

	internal static string Where(GameHarness game)
	{
		return game.Eval(() => StateManager.curState.ToString() + " " + MyPet.ai.currentState);
	}

	[Fact]
	public void ADeathShowsItsCauseAndAFreeReviveBringsThePetBack()
	{
		using (var game = new GameHarness())
		{
			// The tutorial's first need is boredom: left unpatted he dies of it.
			string dead = game.Run("wait 30", "show");
			Assert.Equal("Dead Dead", Where(game));
			Assert.Contains(DIAGNOSIS + "Title: Boredom", dead);
			Assert.Contains(DIAGNOSIS + "Description: Keep your pet entertained by poking it.", dead);
			Assert.Contains(DIAGNOSIS + "ReviveButton/ReviveLabel: Free Revive", dead);
			Assert.DoesNotContain(DIAGNOSIS + "RestartButton", dead);
			Assert.Equal(5, game.Eval(() => AlbumManager.albumItemCount));

			string alive = game.Run("tap UIDiagnosis/Panel/ReviveButton", "wait 1", "show");
			Assert.Contains("Status: I'M ALIVE!", alive);
			Assert.DoesNotContain(DIAGNOSIS, alive);
			Assert.Equal("Game Normal", Where(game));
			Assert.Equal(0, game.Eval(() => AlbumManager.albumItemCount));
			Assert.False(game.Eval(() => PlayerPrefs.HasKey("PetDead")));

			// In the tutorial the next need waits for the handbook's new page.
			Assert.Contains("UIRoot/UIBottom/HandbookButton", alive);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ARelaunchOnASavedDeathStartsDeadWithoutThePictures()
	{
		GameHarness game = new GameHarness();
		try
		{
			Starve(game);
			game = game.Restart();

			// Without the five pictures (0.75 s) Dead comes 2.5 s after the start.
			string shown = game.Run("wait 2.7", "show");
			Assert.Equal("Dead Dead", Where(game));
			Assert.Contains(DIAGNOSIS + "Title: Starvation", shown);
			Assert.Contains(DIAGNOSIS + "RestartButton/RemainingPetCount: x10", shown);
			Assert.DoesNotContain("Exception", game.log);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void ARevivePaidWithCoinsNeedsEnoughOfThem()
	{
		using (var game = new GameHarness())
		{
			Starve(game);
			string panel = game.Run("tap UIDiagnosis/Panel/ReviveButton", "show");
			Assert.Contains(DIAGNOSIS + "ReviveButton/ReviveLabel: Revive?", panel);
			Assert.Contains(DIAGNOSIS + "RevivePanel/PayReviveButton/PayReviveLabel: 25", panel);

			string asked = game.Run("tap UIDiagnosis/Panel/RevivePanel/PayReviveButton", "show");
			Assert.Contains(BOX + "Content: Revive your pet for 25[Poop]?", asked);

			// No coins: the not-enough-money box, and he stays dead.
			string refused = game.Run("tap UIMessageBox/Panel/ConfirmButton", "wait 1", "show");
			Assert.Contains(BOX + "Title: Not enough Coin", refused);
			Assert.Equal("Dead Dead", Where(game));

			game.Run("tap UIMessageBox/Panel/CancelButton");
			game.Do(() => MoneyManager.AddCoins(30));
			string paid = game.Run("tap UIDiagnosis/Panel/RevivePanel/PayReviveButton", "tap UIMessageBox/Panel/ConfirmButton", "wait 1", "show");
			Assert.Contains("Status: I'M ALIVE!", paid);
			Assert.Equal(5, game.Eval(() => MoneyManager.coins));
			Assert.Equal("Game Normal", Where(game));

			// The needs go on.
			game.Run("wait 15");
			Assert.True(game.Eval(() => MyPet.ai.currentNeed != null));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void AVideoReviveCountsDownFromThreeAPet()
	{
		using (var game = new GameHarness())
		{
			Starve(game);
			string panel = game.Run("tap UIDiagnosis/Panel/ReviveButton", "show");
			Assert.Contains(DIAGNOSIS + "RevivePanel/VideoReviveButton/VideoReviveRemaining: 3 Left", panel);

			// The ad stand-in finishes after 5 s and the pet comes back.
			game.Run("tap UIDiagnosis/Panel/RevivePanel/VideoReviveButton", "wait 6");
			Assert.Equal("Game Normal", Where(game));
			Assert.Equal(2, game.Eval(() => PetData.videoReviveRemainCount));

			// None left: the button says so and plays nothing.
			game.Do(() =>
			{
				PetData.ConsumeRewardVideo();
				PetData.ConsumeRewardVideo();
				MyPet.ai.DoDie(DiagnosisType.Starvation, false);
			});
			string none = game.Run("wait 4", "tap UIDiagnosis/Panel/ReviveButton", "show");
			Assert.Contains(DIAGNOSIS + "RevivePanel/VideoReviveButton/VideoReviveLabel: No More Free Revive", none);
			game.Run("tap UIDiagnosis/Panel/RevivePanel/VideoReviveButton", "wait 6");
			Assert.Equal("Dead Dead", Where(game));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ARestartUsesALifeAndWithNoneLeftOffersTheShop()
	{
		using (var game = new GameHarness())
		{
			Starve(game);
			string reborn = game.Run("tap UIDiagnosis/Panel/RestartButton", "wait 2", "show");
			Assert.Contains("Status: Hi I'm Brian", reborn);
			Assert.Equal("Game Normal", Where(game));
			Assert.Equal(2, game.Eval(() => PetData.petNumber));
			Assert.Equal(9, game.Eval(() => BuyPetManager.allowableBuyPetCount));
			Assert.Equal(0, game.Eval(() => AlbumManager.albumItemCount));

			// No lives left: the box offers more, and the dead pet stays.
			game.Do(() => BuyPetManager.UpdateAllowableBuyPetCount(-9));
			Starve(game);
			string refused = game.Run("tap UIDiagnosis/Panel/RestartButton", "wait 2", "show");
			Assert.Contains(BOX + "Title: NO MORE LIVES", refused);
			Assert.Contains(BOX + "Content: Buy more Lives?", refused);
			Assert.Equal("Dead Dead", Where(game));
			Assert.Equal(2, game.Eval(() => PetData.petNumber));

			// A life comes back after 15 minutes of real time.
			game.Run("tap UIMessageBox/Panel/CancelButton", "clock 900", "wait 1.5");
			Assert.Equal(1, game.Eval(() => BuyPetManager.allowableBuyPetCount));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ClosingTheMenuWhileDeadShowsTheEndingPanel()
	{
		using (var game = new GameHarness())
		{
			// The diagnosis screen's menu button opens the menu on a dead pet.
			Starve(game);
			game.Run("wait 1", "tap UIDiagnosis/Panel/MenuButton", "wait 0.5");
			Assert.Equal("MainMenu", game.Eval(() => StateManager.curState.ToString()));
			string ending = game.Run("tap UIMenu/Panel/CloseButton", "wait 0.5", "show");
			Assert.Equal("GameEnd", game.Eval(() => StateManager.curState.ToString()));
			Assert.Contains("UIRoot/UIEndingPanel/ScorePanel/PetNumber: 1", ending);
			Assert.Contains("UIRoot/UIEndingPanel/ScorePanel/TestTubes/TestTubeCount: x10", ending);
			Assert.Contains("UIRoot/UIEndingPanel/ScorePanel/PayReviveButton/ReviveCost: 25", ending);

			// Its revive is the diagnosis screen's: it hides with it.
			string alive = game.Run("tap UIEndingPanel/ScorePanel/VideoReviveButton", "wait 6", "show");
			Assert.Equal("Game Normal", Where(game));
			Assert.DoesNotContain("UIRoot/UIEndingPanel/ScorePanel", alive);
			Assert.DoesNotContain("Exception", game.log);
		}
	}
}
