using Xunit;

/// <summary>
/// The need loop and patting: a fresh game's first need is the boredom tutorial's; tapping the pet
/// pats it until it is satisfied, and the boredom rules (the timer, overpoke) can kill it.
/// </summary>
public class NeedsTests
{
	[Fact]
	public void PattingTheBoredPetUntilSatisfiedRaisesTheScoreAndTheNextTutorialNeedFollows()
	{
		using (var game = new GameHarness())
		{
			RequirePats(game, 2);
			WaitForState(game, "Bored");
			string bored = game.Run("show");
			Assert.Contains("need BoredomSystem, emotion lonelySprite", bored);
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: Bored", bored);
			Assert.Contains("UIRoot/UIHints/boredHintGO/Hint: tap Brian", bored);

			// The point flies to the score label before it counts there.
			string patted = game.Run("tap Pet", "wait 0.5", "show");
			Assert.Contains("UIRoot/UIPopUps/PointUpUI(Clone)/Pop/Text: +exp", patted);
			patted = game.Run("wait 1.5", "show");
			Assert.Contains("pet Bored", patted);
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: 1/50", patted);

			string satisfied = game.Run("tap Pet", "wait 2", "show");
			Assert.Contains("pet Estatic, need none", satisfied);
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: Ecstatic", satisfied);
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: 11/50", satisfied);
			Assert.DoesNotContain("boredHintGO", satisfied);

			WaitForState(game, "Dirty");
			Assert.Equal("HygeneSystem", game.Eval(() => MyPet.ai.currentNeed.GetType().Name));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void APatWithinTheCooldownOfTheLastOneKillsAPetThatIsNotBored()
	{
		using (var game = new GameHarness())
		{
			RequirePats(game, 1);
			WaitForState(game, "Bored");
			game.Run("tap Pet", "wait 0.5");

			// Spaced pats on a pet that is not bored only poke it (score +1 each).
			game.Run("tap Pet", "wait 0.5", "tap Pet", "wait 0.5");
			Assert.Equal("alive", CauseOfDeath(game));
			Assert.Equal(12, game.Eval(() => ScoreManager.currentScore));

			// A tap takes two frames: the next one comes well within 0.2 s.
			game.Run("tap Pet", "tap Pet", "wait 0.1");
			Assert.Equal("Overpoke", CauseOfDeath(game));
		}
	}

	[Fact]
	public void EachPatRestartsTheBoredomTimerAndNoPatInTimeKills()
	{
		using (var game = new GameHarness())
		{
			RequirePats(game, 3);
			WaitForState(game, "Bored");

			// Patted 5 s in, he outlives the first 7 s by the new timer, then dies of boredom.
			game.Run("wait 5", "tap Pet", "wait 5");
			Assert.Equal("alive", CauseOfDeath(game));
			game.Run("wait 3");
			Assert.Equal("Boredom", CauseOfDeath(game));
		}
	}

	/// <summary>The number of pats the next boredom needs (drawn between min and max).</summary>
	static void RequirePats(GameHarness game, int pats)
	{
		game.Do(() =>
		{
			BoredomSystem.instance.minRequiredSatisfactionPoints = pats;
			BoredomSystem.instance.maxRequiredSatisfactionPoints = pats;
		});
	}

	/// <summary>Runs the game until a need is on and the pet is in the given state (30 s at most).</summary>
	internal static void WaitForState(GameHarness game, string state)
	{
		for (int i = 0; i < 300 && NeedState(game) != state; i++)
			game.Run("wait 0.1");
		Assert.Equal(state, NeedState(game));
	}

	static string NeedState(GameHarness game)
	{
		return game.Eval(() => MyPet.ai.currentNeed == null ? "no need" : MyPet.ai.currentState.ToString());
	}

	internal static string CauseOfDeath(GameHarness game)
	{
		return game.Eval(() => MyPet.ai.CheckState(PetState.Dead) ? MyPet.ai.causeOfDeath.ToString() : "alive");
	}
}
