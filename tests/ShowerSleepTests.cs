using UnityEngine;
using Xunit;

/// <summary>
/// The shower cleans the dirty pet (too much water kills it) and the light switch puts the tired
/// pet to sleep and wakes it (light on while it sleeps kills it).
/// </summary>
public class ShowerSleepTests
{
	[Fact]
	public void ShoweringTheDirtyPetCleansItAndTurningTheWaterOffSatisfiesIt()
	{
		using (var game = new GameHarness())
		{
			StartNeed(game, "Hygene", 2);
			NeedsTests.WaitForState(game, "Dirty");
			string dirty = game.Run("wait 0.5", "show");
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: Dirty", dirty);
			Assert.Contains("  Machines/Shower\n", dirty.Replace("\r", ""));

			string clean = game.Run("tap Shower", "wait 2.5", "show");
			Assert.Contains("Machines/Shower/ShowerStream/showerEmitter at", clean);
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: Clean", clean);

			game.Run("tap Shower", "wait 2");
			string satisfied = game.Run("show");
			Assert.Contains("pet Normal, need none", satisfied);
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: 11/50", satisfied);
			Assert.DoesNotContain("Shower", satisfied);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void WaterKeptOnPastTheGraceTimeAfterCleanSoaksThePetToDeath()
	{
		using (var game = new GameHarness())
		{
			StartNeed(game, "Hygene", 1);
			NeedsTests.WaitForState(game, "Dirty");
			game.Run("wait 0.5", "tap Shower");
			NeedsTests.WaitForState(game, "Clean");

			// The shower a second after clean starts the 4 s of grace; the next one after them kills.
			game.Run("wait 4");
			Assert.Equal("alive", NeedsTests.CauseOfDeath(game));
			game.Run("wait 2");
			Assert.Equal("SoakedToDeath", NeedsTests.CauseOfDeath(game));
		}
	}

	[Fact]
	public void TheLightOffPutsTheTiredPetToSleepAndOnAgainAfterItWakesSatisfiesIt()
	{
		using (var game = new GameHarness())
		{
			StartNeed(game, "Sleep", 2);
			NeedsTests.WaitForState(game, "Tired");
			string tired = game.Run("wait 0.5", "show");
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: Tired", tired);
			Assert.Contains("MainCamera/LightSwitch/lightRenderer at", tired);

			string asleep = game.Run("tap LightSwitch", "wait 0.5", "show");
			Assert.Contains("pet Asleep", asleep);
			Assert.DoesNotContain("lightRenderer", asleep);
			Assert.True(NightMaskOn(game));

			// He sleeps required + 1 seconds, a point each, then wakes.
			NeedsTests.WaitForState(game, "Awakening");
			Assert.Equal(3, game.Eval(() => ScoreManager.currentScore));

			string satisfied = game.Run("tap LightSwitch", "wait 1", "show");
			Assert.Contains("pet Normal, need none", satisfied);
			Assert.Contains("UIRoot/UIGameplay/ExpBar/Score: 13/50", satisfied);
			Assert.False(NightMaskOn(game));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void TheLightOnWhileThePetSleepsKillsIt()
	{
		using (var game = new GameHarness())
		{
			StartNeed(game, "Sleep", 3);
			NeedsTests.WaitForState(game, "Tired");
			game.Run("wait 0.5", "tap LightSwitch", "wait 1.5");
			Assert.Equal("alive", NeedsTests.CauseOfDeath(game));
			game.Run("tap LightSwitch", "wait 0.5");
			Assert.Equal("SleepDeprivation", NeedsTests.CauseOfDeath(game));
		}
	}

	/// <summary>
	/// Ends the tutorials before the given one's, so that its need comes first, needing the given
	/// number of points.
	/// </summary>
	static void StartNeed(GameHarness game, string tutorial, int points)
	{
		game.EndTutorialsBefore(tutorial);
		game.Do(() =>
		{
			NeedSystem system = tutorial == "Hygene" ? (NeedSystem)HygeneSystem.instance : SleepSystem.instance;
			system.minRequiredSatisfactionPoints = points;
			system.maxRequiredSatisfactionPoints = points;
		});
	}

	static bool NightMaskOn(GameHarness game)
	{
		return game.Eval(() => Object.FindObjectOfType<UIGameplay>().nightMaskSprite.enabled);
	}
}
