using System;
using System.IO;
using Xunit;

/// <summary>
/// Saving and loading: progress written on quit and read on the next run; Play Games sign-in,
/// its cloud snapshot merged into the save (a spend on this device kept, a new device given the
/// cloud's progress), achievements and the leaderboard kept and loaded back.
/// </summary>
public class SaveTests
{
	const string PAGES = "UIRoot/UIShops/Panel/ScrollView/Pages/";
	const string ENERGY = "UIRoot/UIEnergy/Panel/ScrollView/Grid/";
	const string GRID = "UIRoot/UISyringes/Panel/ScrollView/Grid/";

	[Fact]
	public void CoinsAndABoughtSyringeSurviveQuitAndANewRun()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.SkipTutorial();
			game.Do(() => MoneyManager.AddCoins(100));
			game.Run("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.5", "tap UIRoot/UIMenu/Panel/ScrollView/Grid/ShopButton", "wait 0.5");
			game.Run("tap " + PAGES + "SyringeShop/Slot1", "wait 0.5");
			int coins = game.Eval(() => MoneyManager.coins);
			Assert.True(coins < 100);
			string[] owned = game.Eval(() => SyringeManager.ownedSyringes.ConvertAll(s => s.name + " x" + s.charge).ToArray());
			Assert.Equal(2, owned.Length);

			game = game.Restart();

			string shown = game.Run("wait 1", "show");
			Assert.Contains("coins " + coins, shown);
			Assert.Contains("UIRoot/UIGameplay/Coins: " + coins, shown);
			Assert.Equal(owned, game.Eval(() => SyringeManager.ownedSyringes.ConvertAll(s => s.name + " x" + s.charge).ToArray()));
			Assert.True(game.Eval(() => TutorialManager.areAllTutorialsCompleted));
			Assert.False(game.Eval(() => GameManager.freshInstall));
			Assert.DoesNotContain("Exception", game.log);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void ASpendJustBeforeQuitStaysSpentAfterTheRelaunch()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.Run("wait 1");
			game.Do(() => MoneyManager.AddCoins(100));
			// The snapshot follows within 30 s: 100 coins and 10 lives in the cloud.
			game.Run("wait 25");
			Assert.Equal(1, Snapshots(game));
			// Energy for 50 coins and a life, then quit at once: the snapshot waits, the quit saves.
			game.Run("tap UIRoot/UITop/EnergyBar", "wait 0.5", "tap " + ENERGY + "Item1", "wait 0.5");
			game.Do(() => BuyPetManager.UpdateAllowableBuyPetCount(-1));
			Assert.Equal(50, game.Eval(() => MoneyManager.coins));
			Assert.Equal(1, Snapshots(game));

			game = game.Restart();

			string shown = game.Run("wait 1", "show");
			Assert.Contains("UIRoot/UIGameplay/Coins: 50", shown);
			Assert.Equal(50, game.Eval(() => ServerGameSave.instance.coins));
			Assert.Equal(9, game.Eval(() => BuyPetManager.allowableBuyPetCount));
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void ANewDeviceShowsTheCloudsCoinsSlotsAndSyringesAndKeepsThemAfterItsNextChange()
	{
		string device = Path.Combine(Path.GetTempPath(), "brian-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(device);
		GameHarness game = new GameHarness();
		try
		{
			// The first device: 100 coins, a slot unlocked for 25, a charge of the starter syringe
			// used, a syringe bought, the snapshot sent, then quit.
			game.SkipTutorial().Run("wait 2", "tap UIRoot/UIBottom/MenuButtons/SyringeButton", "wait 0.5");
			game.Do(() => MoneyManager.AddCoins(100));
			game.Run("tap " + GRID + "SyringeSlot_Z_08", "tap UIRoot/UIMessageBox/Panel/ConfirmButton");
			SyringeTests.Inject(game);
			game.Run("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.5", "tap UIRoot/UIMenu/Panel/ScrollView/Grid/ShopButton", "wait 0.5", "tap " + PAGES + "SyringeShop/Slot1", "wait 0.5");
			int coins = game.Eval(() => MoneyManager.coins);
			string bought = game.Eval(() => SyringeManager.ownedSyringes[1].name);
			game.Run("wait 20", "quit");
			File.Copy(Path.Combine(game.persistentDataPath, "playgames.json"), Path.Combine(device, "playgames.json"));
			game.Dispose();

			// A new device holding only the Play Games data: the cloud's syringes at once, the used charge gone.
			game = new GameHarness(1, device);
			string shown = game.Run("wait 2", "tap UIRoot/UIBottom/MenuButtons/SyringeButton", "wait 0.5", "show");
			Assert.Contains("UIRoot/UIGameplay/Coins: " + coins, shown);
			Assert.Contains(GRID + "SyringeSlot_C_00/ChargeCounter/Charges: x19", shown);
			Assert.Contains(GRID + "SyringeSlot_C_01/Name: " + bought, shown);
			Assert.Contains(GRID + "SyringeSlot_Y_08/Name: EMPTY", shown);
			Assert.Contains(GRID + "SyringeSlot_Z_09/Name: UNLOCK", shown);
			Assert.DoesNotContain("SyringeSlot_Y_09", shown);

			// The starter syringe sold for 19: the sum is shown and saved.
			shown = game.Run("tap " + GRID + "SyringeSlot_C_00", "tap SellAllButton", "tap UIRoot/UIMessageBox/Panel/ConfirmButton", "wait 0.5", "show");
			Assert.Contains("UIRoot/UIGameplay/Coins: " + (coins + 19), shown);
			game = game.Restart();
			Assert.Contains("UIRoot/UIGameplay/Coins: " + (coins + 19), game.Run("wait 1", "show"));
			Assert.Equal(9, game.Eval(() => SyringeManager.unlockedSlotCount));
		}
		finally
		{
			game.Dispose();
			Directory.Delete(device, true);
		}
	}

	[Fact]
	public void AReportedAchievementAndScoreAreKeptAndLoadedBack()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.Run("wait 1");
			Assert.True(game.Eval(() => PlayGameGameManager.isAuthenticated));
			game.Do(() => PlayGameGameManager.ReportAchievements(AchievementName.Mutations, 1));
			game.Do(() => PlayGameGameManager.ReportAchievements(AchievementName.Mutations, 1));
			game.Do(() => PlayGameGameManager.ReportLeaderboard(LeaderboardName.Distance, 120));

			game = game.Restart();
			game.Run("wait 1");

			// The steps kept by Play Games come back into the game's achievement after sign-in.
			Assert.Equal(2, game.Eval(() => PlayGameGameManager.GetAchievementInfo(AchievementName.Mutations).currentCompleted));
			Assert.Equal(0, game.Eval(() => PlayGameGameManager.GetAchievementInfo(AchievementName.WingMutations).currentCompleted));
			Assert.Equal(120, game.Eval(() =>
			{
				long best = -1;
				UnityEngine.Events.UnityAction<LeaderboardName, System.Collections.Generic.List<long>> loaded = (board, scores) => best = scores[0];
				PlayGameGameManager.onTopScoresLoadedEvent += loaded;
				PlayGameGameManager.DownloadLeaderboardTopScores(LeaderboardName.Distance);
				PlayGameGameManager.onTopScoresLoadedEvent -= loaded;
				return best;
			}));
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void AScoreReportedBeforeSignInIsSentAtSignIn()
	{
		using (var game = new GameHarness())
		{
			// Signed in once the tutorials are done, not at launch.
			game.Do(() => UnityEngine.Object.FindObjectOfType<PlayGameGameManager>().loginOnStart = false);
			game.Run("wait 1");
			Assert.False(game.Eval(() => PlayGameGameManager.isAuthenticated));
			game.Do(() => PlayGameGameManager.ReportLeaderboard(LeaderboardName.Distance, 120));

			game.SkipTutorial();
			Assert.True(game.Eval(() => PlayGameGameManager.isAuthenticated));
			Assert.Contains("PlayGames: leaderboard leaderboard_Distance: 120", game.Printed("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.5",
				"tap UIRoot/UIMenu/Panel/ScrollView/Grid/SettingsButton", "wait 0.5", "tap UIRoot/UISettings/Panel/Contents/LeaderboardsButton"));
		}
	}

	[Fact]
	public void TheCloudSnapshotFollowsAChangeWithinThirtySecondsOrAtOnceWhenForced()
	{
		using (var game = new GameHarness())
		{
			game.Run("wait 1");
			game.Do(() => MoneyManager.AddCoins(5));
			game.Run("wait 15");
			Assert.Equal(0, Snapshots(game));
			// The rest of the 30 s window since the last one (none yet: it counts from -10 s).
			game.Run("wait 6");
			Assert.Equal(1, Snapshots(game));

			game.Do(() => SyringeManager.AddSyringe(SyringeManager.GetRandomSyringeByType(MutationType.Wing, 1)));
			Assert.Equal(2, Snapshots(game));
		}
	}

	static int Snapshots(GameHarness game)
	{
		return game.log.Split("PlayGameServices:saveSnapshot").Length - 1;
	}
}
