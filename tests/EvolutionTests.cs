using Xunit;

/// <summary>
/// Evolution (issue 14): the score reaching the level's requirement schedules an evolution for
/// EVO_TIME seconds of real time, then the pet levels up; the timer slot finishes it early for
/// coins.
/// </summary>
public class EvolutionTests
{
	const string EVOLUTION_SLOT = "UIRoot/UITimedSlots/Grid/EvolutionTimedSlot";
	const string CONFIRM = "UIRoot/UIMessageBox/Panel/ConfirmButton";

	/// <summary>
	/// A game past its tutorials (the skip button) whose score has just grown by the points.
	/// </summary>
	static GameHarness GameWithScore(int points)
	{
		var game = new GameHarness().SkipTutorial();
		game.Do(() => ScoreManager.AddScore(points));
		return game;
	}

	[Fact]
	public void TheScoreReachingTheRequirementEvolvesThePet()
	{
		GameHarness game = GameWithScore(50);
		try
		{
			string evolving = game.Run("wait 1", "show");
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: EVOLVING", evolving);
			Assert.Contains(EVOLUTION_SLOT + "/Time: 0:00:1", evolving);

			Assert.Contains("Status: EVOLVING!", game.Run("wait 15", "show"));
			string evolved = game.Run("wait 3", "show");
			Assert.Equal(1, game.Eval(() => LevelManager.petLevel));
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: 50/300", evolved);
			Assert.DoesNotContain(EVOLUTION_SLOT + "/Time", evolved);

			game = game.Restart();
			Assert.Equal(1, game.Eval(() => LevelManager.petLevel));
			Assert.Contains("Score: 50/300", game.Run("wait 1", "show"));
			Assert.DoesNotContain("Exception", game.log);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void NoRandomEventStartsWhileAnEvolutionIsImminent()
	{
		using (var game = GameWithScore(50))
		{
			// R readies the random event at once; with 10 s or less left it waits for the evolution.
			game.Run("wait 6", "key R", "wait 1");
			Assert.True(game.Eval(() => LevelManager.imminentEvolution));
			Assert.Equal("Game", game.Eval(() => StateManager.curState.ToString()));

			game.Run("wait 12");
			Assert.Equal(1, game.Eval(() => LevelManager.petLevel));
			Assert.Equal("GameEvent", game.Eval(() => StateManager.curState.ToString()));
		}
	}

	[Fact]
	public void TappingTheTimerFinishesTheEvolutionForACoinAMinute()
	{
		// 300 points: level 1 at once (15 s), then the next evolution takes 900 s.
		using (var game = GameWithScore(300))
		{
			game.Run("wait 20");
			Assert.Equal(1, game.Eval(() => LevelManager.petLevel));
			string next = game.Run("show");
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: EVOLVING", next);
			Assert.Contains(EVOLUTION_SLOT + "/Cost: 14", next);

			game.Do(() => MoneyManager.AddCoins(13));
			Assert.Contains("Content: Finish Evolution for 14", game.Run("tap " + EVOLUTION_SLOT, "show"));
			Assert.Contains("Title: Not enough Coin", game.Run("tap " + CONFIRM, "show"));
			game.Run("tap UIRoot/UIMessageBox/Panel/CancelButton", "wait 1");
			Assert.Equal(1, game.Eval(() => LevelManager.petLevel));

			game.Do(() => MoneyManager.AddCoins(1));
			string paid = game.Run("tap " + EVOLUTION_SLOT, "tap " + CONFIRM, "wait 1", "show");
			Assert.Equal(0, game.Eval(() => MoneyManager.coins));
			Assert.Contains(EVOLUTION_SLOT + "/Time: 0:00:00", paid);

			// It is due now: the pet evolves as soon as he is free of a need.
			game.Do(() => { if (MyPet.inNeed) MyPet.ai.DoSatisfied(); });
			game.Run("wait 3");
			Assert.Equal(2, game.Eval(() => LevelManager.petLevel));
			Assert.Equal(14, game.Eval(() => MutationManager.maxMutation));
			Assert.DoesNotContain("Exception", game.log);
		}
	}
}
