using System;
using System.IO;
using Xunit;

/// <summary>
/// House ads and the ad networks' ratios from the game's server (a folder named by
/// GAME_SERVER_DIR): the ad shows at launch once more than one syringe is owned, Yes opens it and
/// reports the click, No reports a refusal; with no server the game runs on with the default ratios.
/// </summary>
public class HouseAdTests
{
	// A 2 x 3 PNG.
	const string IMAGE = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAIAAAA2iEnWAAAAC0lEQVR4nGNgwAIAABUAAapll8QAAAAASUVORK5CYII=";

	[Fact]
	public void AHouseAdFromTheServerShowsAndYesReportsTheClick()
	{
		string server = MakeServer();
		GameHarness game = GameWithTwoSyringes();
		try
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", server);
			game = game.Restart();

			string shown = game.Run("wait 1", "show");
			Assert.StartsWith("> wait 1\n> show\nstate: HouseAd,", shown);
			Assert.Contains("UIRoot/UIHouseAd/YesButton", shown);
			Assert.Contains("UIRoot/UIHouseAd/NoButton", shown);
			Assert.Equal(0f, game.Eval(() => UnityEngine.Time.timeScale));
			Assert.True(File.Exists(Path.Combine(game.persistentDataPath, "other_game.png")));

			shown = game.Run("tap UIRoot/UIHouseAd/YesButton", "wait 2", "show");
			Assert.StartsWith("> tap UIRoot/UIHouseAd/YesButton\n> wait 2\n> show\nstate: Game,", shown);
			Assert.DoesNotContain("UIRoot/UIHouseAd", shown.Substring(shown.IndexOf("state:")));
			Assert.Equal(1f, game.Eval(() => UnityEngine.Time.timeScale));
			Assert.Equal("house_ads/7 {\"confirmed\":\"1\"}\n", File.ReadAllText(Path.Combine(server, "posts.log")));
			// The click is kept with the cached ad.
			Assert.EndsWith("|1", game.Eval(() => PlayerPrefsX.GetStringArray("CachedHouseAd")[0]));
			// The ratios file makes Unity Ads the video network (Chartboost by default).
			Assert.Contains("Advertisement: playing video ad", VideoAd(game));
			Assert.DoesNotContain("Exception", game.log);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
			game.Dispose();
			Directory.Delete(server, true);
		}
	}

	[Fact]
	public void NoReportsARefusalAndAOneOffAdIsNotShownAgain()
	{
		string server = MakeServer();
		GameHarness game = GameWithTwoSyringes();
		try
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", server);
			game = game.Restart();

			string shown = game.Run("wait 1", "tap UIRoot/UIHouseAd/NoButton", "wait 2", "show");
			Assert.Contains("state: Game,", shown);
			Assert.Equal(1f, game.Eval(() => UnityEngine.Time.timeScale));
			Assert.Equal("house_ads/7 {\"confirmed\":\"0\"}\n", File.ReadAllText(Path.Combine(server, "posts.log")));

			game = game.Restart();
			shown = game.Run("wait 2", "show");
			Assert.Contains("state: Game,", shown);
			Assert.DoesNotContain("UIRoot/UIHouseAd", shown);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
			game.Dispose();
			Directory.Delete(server, true);
		}
	}

	[Fact]
	public void WithNoServerNoAdShowsTheRatiosStayAndTheGameRunsOn()
	{
		GameHarness game = GameWithTwoSyringes();
		try
		{
			game = game.Restart();

			string shown = game.Run("wait 12", "show");
			Assert.DoesNotContain("UIRoot/UIHouseAd", shown);
			Assert.DoesNotContain("state: HouseAd", shown);
			Assert.NotEqual("none", game.Eval(() => MyPet.ai.currentNeed == null ? "none" : MyPet.ai.currentNeed.GetType().Name));
			Assert.Contains("Chartboost: playing rewarded video", VideoAd(game));
			Assert.Contains("no server (GAME_SERVER_DIR is not set)", game.log);
			Assert.DoesNotContain("Exception", game.log);
		}
		finally
		{
			game.Dispose();
		}
	}

	/// <summary>
	/// A server folder with one ad of another game that opens a link (shown once), its image and
	/// the ad networks' ratios.
	/// </summary>
	static string MakeServer()
	{
		string server = Path.Combine(Path.GetTempPath(), "brian-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(server, "images"));
		Directory.CreateDirectory(Path.Combine(server, "ads"));
		File.WriteAllText(Path.Combine(server, "house_ads.json"),
			"[{\"id\": 7, \"games_id\": 2, \"image_portrait\": \"other_game.png\", \"open_url\": 1, \"url_android\": \"https://play.example/other-game\", \"num_launches_repeat\": 0}]");
		File.WriteAllBytes(Path.Combine(server, "images", "other_game.png"), Convert.FromBase64String(IMAGE));
		File.WriteAllText(Path.Combine(server, "ads", "ratios.json"),
			"[{\"name\": \"admob\", \"ratio\": 90}, {\"name\": \"chartboost\", \"ratio\": 0}, {\"name\": \"unityads\", \"ratio\": 100}]");
		return server;
	}

	/// <summary>
	/// A game past its tutorial owning a second syringe (the fresh install's gift is the first).
	/// </summary>
	static GameHarness GameWithTwoSyringes()
	{
		var game = new GameHarness().SkipTutorial();
		game.Do(() => SyringeManager.AddSyringe(SyringeManager.GetRandomSyringeByType(MutationType.Wing, 1)));
		Assert.Equal(2, game.Eval(() => SyringeManager.ownedSyringeCount));
		return game;
	}

	/// <summary>
	/// What the ad networks print when the game shows a rewarded video (on the network it drew).
	/// </summary>
	static string VideoAd(GameHarness game)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			game.Do(() => AdsManager.ShowRewardedVideoAd(null));
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}
}
