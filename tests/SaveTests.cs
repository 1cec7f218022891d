using System;
using System.Collections;
using System.Reflection;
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

			game = RestartAndDispose(game);

			string shown = game.Run("wait 1", "show");
			Assert.Contains("coins " + coins, shown);
			Assert.Contains("UIRoot/UIGameplay/Coins: " + coins, shown);
			Assert.Equal(owned, game.Eval(() => SyringeManager.ownedSyringes.ConvertAll(s => s.name + " x" + s.charge).ToArray()));
			Assert.True(game.Eval(() => TutorialManager.areAllTutorialsCompleted));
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

			game = RestartAndDispose(game);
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

			game = RestartAndDispose(game);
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

	static GameHarness RestartAndDispose(GameHarness game)
	{
		SaveFormatter.ForgetTypes();
		GameHarness next = game.Restart();
		game.Dispose();
		return next;
	}
}

/// <summary>
/// BinaryFormatter is shared by every harness in this process and caches the types it read by
/// assembly and type name, so a game reading a save after another game did would be handed the
/// earlier game's ServerGameSave type (an InvalidCastException). Forgetting them first keeps each
/// game's saves its own.
/// </summary>
static class SaveFormatter
{
	public static void ForgetTypes()
	{
		Assembly formatters = Assembly.Load("System.Runtime.Serialization.Formatters");
		Clear(formatters.GetType("System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"), "s_typeNameCache");
		Clear(formatters.GetType("System.Runtime.Serialization.Formatters.Binary.NameCache"), "s_ht");
	}

	static void Clear(Type type, string field)
	{
		object cache = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		cache.GetType().GetMethod("Clear").Invoke(cache, null);
	}
}
