using UnityEngine;
using Xunit;

/// <summary>
/// Feeding: the hungry pet's tube is dragged down over its mouth and the food falling into it fills
/// the pet; too much, a diet out of balance, food on the head or none in time kill it.
/// </summary>
public class FeedTests
{
	[Fact]
	public void DraggingTheTubeOverTheMouthFeedsTheHungryPetFull()
	{
		using (var game = new GameHarness())
		{
			StartHunger(game, 1);
			string hungry = game.Run("wait 0.5", "show");
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: HUNGRY", hungry);
			Assert.Contains("UIRoot/UIHints/foodHintGO/Hint: drag the tube down", hungry);
			Assert.Contains("  Machines/FoodTube at 0, ", hungry);

			game.Run("drag FoodTube 1.7 -1", "wait 2");
			string full = game.Run("show");
			Assert.Contains("pet Normal, need none", full);
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: Full", full);
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: 10/50", full);
			Assert.DoesNotContain("FoodTube", full);
			Assert.DoesNotContain("foodHintGO", full);
			Assert.Equal(1, game.Eval(() => PlayerPrefs.GetInt("PoopMeterAmount")));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void FoodOnTheHeadOrInTheMouthOfAPetThatIsNotHungryKills()
	{
		using (var game = new GameHarness())
		{
			game.Run("wait 4");
			DropFood(game, 3, 1.7f, 8f);
			game.Run("wait 1.5");
			Assert.Equal("Bloated", NeedsTests.CauseOfDeath(game));
		}
		using (var game = new GameHarness())
		{
			StartHunger(game, 2);
			// The tube left where it comes in drops the food on his head.
			game.Run("wait 0.5", "drag FoodTube 0 -1", "wait 2");
			Assert.Equal("Concussion", NeedsTests.CauseOfDeath(game));
		}
	}

	[Fact]
	public void TwoUnhealthyFoodsInARowUnbalanceTheDiet()
	{
		using (var game = new GameHarness())
		{
			StartHunger(game, 3);
			DropFood(game, 1, 1.7f, 8f);
			game.Run("wait 1");
			Assert.Equal("alive", NeedsTests.CauseOfDeath(game));
			DropFood(game, 2, 1.7f, 8f);
			string shown = game.Run("wait 1", "show");
			Assert.Equal("ImbalanceDiet", NeedsTests.CauseOfDeath(game));
			Assert.Contains("Status: Imbalance Diet", shown);
		}
	}

	[Fact]
	public void EachFoodRestartsTheStarvationTimerAndNoFoodInTimeKills()
	{
		using (var game = new GameHarness())
		{
			StartHunger(game, 2);
			// Fed 8 s in, he outlives the first 10 s by the new timer, then starves.
			game.Run("wait 7");
			DropFood(game, 3, 1.7f, 8f);
			game.Run("wait 6");
			Assert.Equal("alive", NeedsTests.CauseOfDeath(game));
			Assert.Equal(1, game.Eval(() => ScoreManager.currentScore));
			game.Run("wait 6");
			Assert.Equal("Starvation", NeedsTests.CauseOfDeath(game));
		}
	}

	/// <summary>
	/// Ends the tutorials before hunger's, so the first need is hunger, needing the given amount,
	/// and waits for it.
	/// </summary>
	static void StartHunger(GameHarness game, int amount)
	{
		game.EndTutorialsBefore("Hunger");
		game.Do(() =>
		{
			HungerSystem.instance.minRequiredSatisfactionPoints = amount;
			HungerSystem.instance.maxRequiredSatisfactionPoints = amount;
		});
		NeedsTests.WaitForState(game, "Hungry");
	}

	/// <summary>A food of the tube's (Food1, 2 unhealthy; 3, 4 healthy) let go at x, y.</summary>
	static void DropFood(GameHarness game, int index, float x, float y)
	{
		game.Do(() =>
		{
			GameObject food = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Foods/Food" + index));
			food.transform.position = new Vector3(x, y, 0f);
		});
	}
}
