using System;
using Xunit;

/// <summary>
/// Saving and loading: progress written on quit and read on the next run; Play Games sign-in,
/// its cloud snapshot merged into the save, achievements and the leaderboard kept and loaded back.
/// </summary>
public class SaveTests
{
	const string PAGES = "UIRoot/UIShops/Panel/ScrollView/Pages/";

	[Fact]
	public void CoinsAndABoughtSyringeSurviveQuitAndANewRun()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.Run("wait 2", "tap UIRoot/UITop/SkipTutorialButton", "wait 2");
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
	public void TheCloudSaveIsMergedAfterSignInAndTheLargerProgressWins()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.Run("wait 1");
			game.Do(() => MoneyManager.AddCoins(30));
			// Another device's snapshot: fewer coins, but the tutorials done, a syringe and more slots.
			game.Do(() =>
			{
				var cloud = new ServerGameSave();
				cloud.coins = 10;
				cloud.freshInstall = false;
				cloud.numUnlockedSlots = 12;
				cloud.ownedSyringes.Add(5, 3);
				cloud.finishedTutorials.AddRange(new[] { 0, 1, 2, 3, 4, 5, 6 });
				Prime31.PlayGameServices.saveSnapshot("GameSave", true, cloud.ToBytes(), "test", Prime31.GPGSnapshotConflictPolicy.MostRecentlyModified);
			});

			game = game.Restart();
			game.Run("wait 1");

			Assert.Equal(30, game.Eval(() => ServerGameSave.instance.coins));
			Assert.Equal(12, game.Eval(() => ServerGameSave.instance.numUnlockedSlots));
			Assert.Equal(3, game.Eval(() => ServerGameSave.instance.ownedSyringes[5]));
			Assert.Equal(7, game.Eval(() => ServerGameSave.instance.finishedTutorials.Count));
			// The tutorials are checked again: all done, the tutorial manager is gone.
			Assert.False(game.Eval(() => UnityEngine.Object.FindObjectOfType<TutorialManager>() != null));
			Assert.DoesNotContain("Cannot read the cloud save", game.log);
		}
		finally
		{
			game.Dispose();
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
