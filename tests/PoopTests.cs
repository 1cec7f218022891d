using UnityEngine;
using Xunit;

/// <summary>
/// Poop: eating fills the meter, the boost empties it in a burst, golden poop pays a coin that
/// flies to the coin label, a tap cleans a poop up, the menu's video poop and its cooldown, and
/// the poop of time away.
/// </summary>
public class PoopTests
{
	const string METER = "UIRoot/UIActionButtons/PoopButton/PoopLabel: ";
	const string COINS = "UIRoot/UIGameplay/Coins: ";
	const string VIDEO_POOP = "UIMenu/Panel/ScrollView/Grid/VideoPoopButton";

	/// <summary>
	/// The tutorials skipped (the scene starts again), and hunger made the next need, for the
	/// given amount of food; the tube has come in.
	/// </summary>
	static void StartHunger(GameHarness game, int amount)
	{
		game.SkipTutorial();
		game.Do(() =>
		{
			foreach (NeedSystem system in Object.FindObjectsOfType<NeedSystem>())
				system.frequency = system is HungerSystem ? 1 : 0;
			HungerSystem.instance.minRequiredSatisfactionPoints = amount;
			HungerSystem.instance.maxRequiredSatisfactionPoints = amount;
		});
		for (int i = 0; i < 30 && State(game) != "Hungry"; i++)
			game.Run("wait 1");
		game.Run("wait 1");
	}

	static string State(GameHarness game)
	{
		return game.Eval(() => MyPet.ai.currentState.ToString());
	}

	static int Count(GameHarness game, string name)
	{
		return game.Eval(() => System.Array.FindAll(Object.FindObjectsOfType<PoopController>(), p => p.name == name + "(Clone)").Length);
	}

	[Fact]
	public void EatingFillsTheMeterAndTheBoostPoopsItOut()
	{
		using (var game = new GameHarness())
		{
			// Three foods: one poop each for the first two, three (the amount) for the last.
			StartHunger(game, 3);
			string fed = game.Run("drag FoodTube 1.7 -1", "wait 4", "show");
			Assert.Contains("Status: Full", fed);
			Assert.Contains(METER + "5/20", fed);
			Assert.Equal(0.25f, game.Eval(() => Object.FindObjectOfType<UIActionButtons>().poopFillSprite.fillAmount));
			Assert.Equal(5, game.Eval(() => PlayerPrefs.GetInt("PoopMeterAmount")));

			string pooping = game.Run("tap UIActionButtons/PoopButton", "wait 0.5", "show");
			Assert.Contains("Status: I'm Pooping!", pooping);
			Assert.DoesNotContain("UIRoot/UIActionButtons/PoopButton", pooping);
			int golden = Count(game, "GoldenPoop");
			Assert.Equal(5, Count(game, "Poop") + golden);

			string done = game.Run("wait 6", "show");
			Assert.Contains("Status: Done Pooping!", done);
			Assert.Contains(METER + "0/20", done);
			Assert.Contains(COINS + golden, done);
			Assert.Equal(golden, game.Eval(() => MoneyManager.coins));

			// The needs go on.
			game.Run("wait 12");
			Assert.Equal("HungerSystem", game.Eval(() => MyPet.ai.currentNeed == null ? null : MyPet.ai.currentNeed.GetType().Name));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void AGoldenPoopPaysACoinThatFliesToTheLabelAndATapCleansAPoopUp()
	{
		using (var game = new GameHarness())
		{
			game.SkipTutorial();
			game.Do(() => MyPet.ai.DoPoop("GoldenPoop"));
			// A second after it comes out the coin is paid and flies up; the label waits for it.
			string flying = game.Run("wait 1.2", "show");
			Assert.Equal(1, game.Eval(() => MoneyManager.coins));
			Assert.Contains("UIRoot/UIPopUps/PoopUpUI(Clone)/Pop/Text: +1", flying);
			Assert.Contains(COINS + "0", flying);
			string landed = game.Run("wait 1", "show");
			Assert.Contains(COINS + "1", landed);
			Assert.DoesNotContain("PoopUpUI", landed);

			// Once down, a tap cleans it up and it pays no more; an ordinary poop pays nothing.
			game.Do(() => MyPet.ai.DoPoop("Poop"));
			game.Run("wait 3", "tap GoldenPoop(Clone)", "wait 1");
			Assert.Equal(0, Count(game, "GoldenPoop"));
			Assert.Equal(1, Count(game, "Poop"));
			Assert.Equal(1, game.Eval(() => MoneyManager.coins));

			// One that falls out of the world goes by itself.
			game.Do(() => Object.FindObjectOfType<PoopController>().transform.position = new Vector3(0f, -9f, 0f));
			game.Run("wait 1");
			Assert.Equal(0, Count(game, "Poop"));

			// A golden one tapped before its second is up pays its coin all the same.
			game.Do(() => MyPet.ai.DoPoop("GoldenPoop"));
			game.Run("wait 0.3", "tap GoldenPoop(Clone)", "wait 1.5");
			Assert.Equal(0, Count(game, "GoldenPoop"));
			Assert.Equal(2, game.Eval(() => MoneyManager.coins));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void TheBoostIsRefusedWithAnEmptyMeterOrANeedRunning()
	{
		using (var game = new GameHarness())
		{
			game.SkipTutorial();
			string empty = game.Run("tap UIActionButtons/PoopButton", "wait 0.5", "show");
			Assert.Contains(METER + "0/20", empty);
			Assert.DoesNotContain("I'm Pooping!", empty);

			// A need hides the button; a click that reaches it anyway does nothing.
			game.Do(() => ClutterManager.UpdatePoopMeter(4));
			for (int i = 0; i < 30 && game.Eval(() => MyPet.inNeed) == false; i++)
				game.Run("wait 1");
			string need = game.Run("show");
			Assert.DoesNotContain("UIRoot/UIActionButtons/PoopButton", need);
			game.Do(() => Object.FindObjectOfType<UIActionButtons>().OnPoopBoostClick());
			Assert.DoesNotContain("I'm Pooping!", game.Run("wait 0.5", "show"));
			Assert.Equal(0, Count(game, "Poop") + Count(game, "GoldenPoop"));
			Assert.Equal(4, game.Eval(() => PlayerPrefs.GetInt("PoopMeterAmount")));
		}
	}

	/// <summary>
	/// The menu opened, video poop tapped, the ad played, the menu closed and the burst over;
	/// returns what the menu showed after the ad.
	/// </summary>
	static string WatchVideoPoop(GameHarness game)
	{
		string menu = game.Run("tap UIBottom/MenuButtons/MenuButton", "wait 0.5", "tap " + VIDEO_POOP, "wait 6", "show");
		game.Run("tap UIMenu/Panel/CloseButton", "wait 6");
		return menu;
	}

	[Fact]
	public void VideoPoopFromTheMenuGivesAFullBurstThenWaitsLongerEachTime()
	{
		using (var game = new GameHarness())
		{
			game.SkipTutorial();
			string menu = game.Run("tap UIBottom/MenuButtons/MenuButton", "wait 0.5", "show");
			Assert.Contains(VIDEO_POOP + "/VideoPoopLabel: Video Poop", menu);
			string ad = game.Run("tap " + VIDEO_POOP, "wait 1", "show");
			Assert.Contains("state: VideoAd", ad);

			// After the ad the menu counts down the next 180 s; closed, the burst comes.
			string after = game.Run("wait 5", "show");
			Assert.Contains(VIDEO_POOP + "/VideoPoopLabel: 0:02:59", after);
			string burst = game.Run("tap UIMenu/Panel/CloseButton", "wait 1", "show");
			Assert.Contains("Status: I'm Pooping!", burst);
			Assert.Equal(20, Count(game, "Poop") + Count(game, "GoldenPoop"));
			string done = game.Run("wait 5", "show");
			Assert.Contains("Status: Done Pooping!", done);
			Assert.Contains(METER + "20/20", done);

			// While it counts down the button does nothing.
			string early = game.Run("clock 170", "tap UIBottom/MenuButtons/MenuButton", "wait 0.5", "tap " + VIDEO_POOP, "wait 1", "show");
			Assert.DoesNotContain("playing", early);
			Assert.Contains("state: MainMenu", early);
			game.Run("tap UIMenu/Panel/CloseButton", "wait 0.5");

			// Then 900 s, and 1800 s from then on.
			game.Run("clock 10");
			Assert.Contains("VideoPoopLabel: 0:14:59", WatchVideoPoop(game));
			game.Run("clock 900");
			Assert.Contains("VideoPoopLabel: 0:29:59", WatchVideoPoop(game));
			game.Run("clock 1800");
			Assert.Contains("VideoPoopLabel: 0:29:59", WatchVideoPoop(game));
			Assert.Equal(4, game.Eval(() => PlayerPrefs.GetInt("DiarrheaVideoRewardCount")));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void TimeAwayAddsAPoopPer36SecondsToTheMeter()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.SkipTutorial();
			game.Do(() => ClutterManager.UpdatePoopMeter(2));
			game.Run("clock 400");
			game = game.Restart();
			// 400 / 36 = 11.1: eleven more.
			Assert.Contains(METER + "13/20", game.Run("wait 1", "show"));
		}
		finally
		{
			game.Dispose();
		}
	}
}
