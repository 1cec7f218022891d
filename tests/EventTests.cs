using UnityEngine;
using Xunit;

/// <summary>
/// Random events: after an hour of play (or the R key) time stops, two face-down cards are dealt,
/// the picked card's offer gives the free outcome or, after a video, the boosted one, and time
/// runs again; the third event of a run offers the Jackpot.
/// </summary>
public class EventTests
{
	const string CARDS = "UIRoot/UIEvent/Panel/Grid/";
	const string OFFER = "UIRoot/UIAskForMoney/SelectionPanel/";

	/// <summary>
	/// The tutorials skipped, no needs (god mode), and the draw limited to one good and one bad
	/// event type.
	/// </summary>
	static void Start(GameHarness game, string good, string bad)
	{
		game.SkipTutorial();
		game.Do(() =>
		{
			MyPet.ai.godMode = true;
			EventDatabase.positiveEventItems.RemoveAll(e => e.eventType.ToString() != good);
			EventDatabase.negativeEventItems.RemoveAll(e => e.eventType.ToString() != bad);
		});
	}

	/// <summary>The card of that type picked, and its offer shown.</summary>
	static string Pick(GameHarness game, string eventType)
	{
		return game.Run("tap UIEvent/Panel/Grid/Card" + eventType, "wait 1.5", "show");
	}

	static string TakeFreeOutcome(GameHarness game)
	{
		return game.Run("tap UIAskForMoney/SelectionPanel/Buttons/NoThanksButton", "wait 0.5", "tap UIAskForMoney/ConfirmPanel/YesButton", "wait 0.5", "show");
	}

	static float TimeScale(GameHarness game)
	{
		return game.Eval(() => Time.timeScale);
	}

	[Fact]
	public void APickedCardsFreeOutcomeAppliesAndTimeRunsAgain()
	{
		using (var game = new GameHarness())
		{
			Start(game, "ExtraMoney", "Confusion");
			// R readies the event at once (an hour of play is too slow here).
			string dealt = game.Run("key R", "wait 1", "show");
			Assert.Contains("state: GameEvent", dealt);
			Assert.Contains("UIRoot/UIEvent/Panel/Title: Pick a card!", dealt);
			Assert.Contains(CARDS + "CardConfusion/FaceDown/Back: ?", dealt);
			Assert.Contains(CARDS + "CardExtraMoney/FaceDown/Back: ?", dealt);
			Assert.Equal(0f, TimeScale(game));

			string turned = game.Run("tap UIEvent/Panel/Grid/CardConfusion", "wait 0.5", "show");
			Assert.Contains(CARDS + "CardConfusion/FaceUp/Image/Picture: Confusion", turned);
			Assert.Contains(CARDS + "CardExtraMoney/FaceUp/Image/Picture: ExtraMoney", turned);
			string offer = game.Run("wait 1", "show");
			Assert.Contains(OFFER + "Title: Confusion", offer);
			Assert.Contains(OFFER + "Reason: Brian is confused and earns nothing for a while.", offer);
			Assert.Contains(OFFER + "Buttons/WatchVideoButton/Label: Watch a video to clear his head sooner", offer);
			Assert.DoesNotContain("UIRoot/UIEvent/Panel", offer);

			string after = TakeFreeOutcome(game);
			Assert.Contains("state: Game,", after);
			Assert.DoesNotContain("UIAskForMoney", after.Substring(after.IndexOf("state:")));
			Assert.Equal(1f, TimeScale(game));

			// Confused for 60 s: coins are not earned, then they are again.
			game.Do(() => MoneyManager.AddCoins(5));
			Assert.Equal(0, game.Eval(() => MoneyManager.coins));
			game.Run("wait 61");
			Assert.False(game.Eval(() => GameEventManager.noMoney));
			game.Do(() => MoneyManager.AddCoins(5));
			Assert.Equal(5, game.Eval(() => MoneyManager.coins));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void AVideoGivesTheBoostedOutcome()
	{
		using (var game = new GameHarness())
		{
			Start(game, "ExtraMoney", "Obesity");
			game.Run("key R", "wait 1");
			Assert.Contains(OFFER + "Title: Lucky Find", Pick(game, "ExtraMoney"));

			// The video's find is a quarter of the wallet (1000), not the free tenth.
			string shown = game.Run("tap UIAskForMoney/SelectionPanel/Buttons/WatchVideoButton", "wait 6", "show");
			Assert.Contains("UIRoot/UIGameplay/Coins: 250", shown);
			Assert.Contains("state: Game,", shown);
			Assert.DoesNotContain("UIRoot/UIEvent/Panel", shown);
			Assert.DoesNotContain("UIRoot/UIAskForMoney", shown);
			Assert.Equal(1f, TimeScale(game));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void AVideoNoNetworkHasLeavesTheOfferUp()
	{
		using (var game = new GameHarness())
		{
			Start(game, "ExtraMoney", "Obesity");
			game.Do(() =>
			{
				UnityEngine.Advertisements.Advertisement.SetReadyForTest(false);
				Prime31.Chartboost.SetRewardedVideoCachedForTest(false);
			});
			game.Run("key R", "wait 1");
			Pick(game, "ExtraMoney");

			string shown = game.Run("tap UIAskForMoney/SelectionPanel/Buttons/WatchVideoButton", "wait 1", "show");
			Assert.Contains("state: GameEvent,", shown);
			Assert.Contains(OFFER + "Buttons/WatchVideoButton", shown);
		}
	}

	[Fact]
	public void TheThirdEventOffersTheJackpotWhicheverCardIsPicked()
	{
		using (var game = new GameHarness())
		{
			Start(game, "ExtraMoney", "Obesity");
			float scale = game.Eval(() => MyPet.tf.localScale.x);
			// The R key starts the first two at once; the free Midnight Snack makes him grow.
			for (int i = 0; i < 2; i++)
			{
				game.Run("key R", "wait 1");
				Assert.Contains(OFFER + "Title: Midnight Snack", Pick(game, "Obesity"));
				TakeFreeOutcome(game);
			}
			Assert.Equal(scale + 0.4f, game.Eval(() => MyPet.tf.localScale.x), 3);

			string dealt = game.Run("key R", "wait 1", "show");
			Assert.Contains(CARDS + "CardJackpot/FaceDown/Back: ?", dealt);
			Assert.Contains(CARDS + "CardObesity/FaceDown/Back: ?", dealt);
			Assert.Contains(OFFER + "Title: Jackpot", Pick(game, "Obesity"));
			string pooping = TakeFreeOutcome(game);
			Assert.Contains("Status: I'm Pooping!", pooping);
			Assert.Contains("Poop(Clone)", pooping);
			Assert.DoesNotContain("Exception", game.log);
		}
	}
}
