using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Travel (issue 13): legs and wings carry the pet along the world; killer obstacles knock a
/// mutation off him or kill him, water drowns him; the reward and bonus boxes give their rewards
/// at their distances.
/// </summary>
public class WorldTests
{
	const string MOVE_BUTTON = "UIRoot/UIActionButtons/MoveButton";
	const string OK_BUTTON = "UIRoot/UIProgressReward/Panel/OkButton";

	/// <summary>
	/// A game past its tutorials (the skip button reloads the scene), Brian landed at x 0.
	/// </summary>
	static GameHarness GameWithoutTutorial()
	{
		GameHarness game = new GameHarness().SkipTutorial();
		game.Run("wait 2");
		return game;
	}

	/// <summary>
	/// A grown Chicken_Leg on his left leg, as the mutation's growing ends.
	/// </summary>
	static void GrowALeg(GameHarness game)
	{
		game.Do(() => Limb.InstantiateMutation(new Mutation(MutationDatabase.GetData(1), "LeftLeg", null, Vector3.zero, Vector3.zero), true));
	}

	/// <summary>
	/// One of the scene's killer obstacles (ObstacleGenerator's cactus) put where the pet is.
	/// </summary>
	static void PutKillerOnThePet(GameHarness game)
	{
		game.Do(() =>
		{
			GameObject killer = GameObject.Find("World").transform.Find("Obstacles/Cactus").gameObject;
			killer.transform.position = MyPet.tf.position + Vector3.right * 1.5f;
			killer.SetActive(true);
		});
	}

	[Fact]
	public void AGrownLegWalksThePetAlongTheWorldUntilANeedStopsHim()
	{
		using (var game = new GameHarness())
		{
			// Not before the tutorials are done; after (the skip reloads the scene, the leg with it).
			game.Run("wait 3");
			GrowALeg(game);
			Assert.DoesNotContain(MOVE_BUTTON, game.Run("wait 0.5", "show"));
			Assert.Contains(MOVE_BUTTON, game.Run("tap UIRoot/UITop/SkipTutorialButton", "wait 4", "show"));
			Assert.Equal(1, game.Eval(() => MutationAnimController.legAnimationCount));

			string moving = game.Run("tap " + MOVE_BUTTON, "wait 4", "show");
			float distance = game.Eval(() => MyPet.distance);
			Assert.True(distance > 2f, "distance " + distance);
			string label = game.Eval(() => MyPet.distance.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)) + "m";
			Assert.Contains("UIRoot/UITop/Distance/DistanceLabel: " + label, moving);
			Assert.Contains("UIRoot/UITop/Distance/FurthestDistanceLabel: " + label, moving);
			// The next box is 100 m from the start.
			Assert.Contains("UIRoot/UITop/Distance/RewardIndicator/RewardTypeLabel: Reward", moving);
			// The camera follows him.
			Assert.InRange(game.Eval(() => Camera.main.transform.position.x - MyPet.distance), 0f, 4f);
			Assert.Contains("Pet/PetAnim/PetBody at " + label.TrimEnd('m') + ", 4.5\n", moving.Replace("\r", ""));

			// A new need stops him.
			for (int i = 0; i < 60 && !game.Eval(() => MyPet.inNeed); i++)
				game.Run("wait 1");
			Assert.False(game.Eval(() => MyPet.petMovement.isMoving));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void GrownWingsFlyThePetUpAndTheTopBarShowsHisAltitude()
	{
		using (var game = GameWithoutTutorial())
		{
			foreach (string limb in new[] { "LeftArm", "RightArm" })
				game.Do(() => Limb.InstantiateMutation(new Mutation(MutationDatabase.GetData(3), limb, null, Vector3.zero, Vector3.zero), true));
			Assert.DoesNotContain("UIRoot/UITop/AltitudeLabel", game.Run("show"));

			string flying = game.Run("tap " + MOVE_BUTTON, "wait 4", "show");
			float altitude = game.Eval(() => MyPet.altitude);
			Assert.True(altitude > 13f, "altitude " + altitude);
			Assert.Contains("UIRoot/UITop/AltitudeLabel: " + altitude.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "m", flying);
			// The camera climbs and zooms out with him.
			Assert.Matches("\\n  Pet/PetAnim/PetBody at [0-9.]+, [0-9.]+\\n", flying.Replace("\r", ""));
			Assert.True(game.Eval(() => Camera.main.orthographicSize) > 6f);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ANewPetDoesNotMoveOnTheLegsOfTheOldOne()
	{
		using (var game = GameWithoutTutorial())
		{
			GrowALeg(game);
			game.Do(() =>
			{
				BuyPetManager.UpdateAllowableBuyPetCount(1);
				BuyPetManager.ConsumeBuyPet();
			});
			string born = game.Run("wait 3", "show");
			Assert.Equal(0, game.Eval(() => MutationAnimController.legAnimationCount));
			Assert.Equal(0f, game.Eval(() => MutationAnimController.walkSpeed));
			Assert.DoesNotContain(MOVE_BUTTON, born);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void TheTravelledPositionIsSavedAndRestoredOnTheNextRun()
	{
		GameHarness game = GameWithoutTutorial();
		try
		{
			GrowALeg(game);
			// Stopped, he slides to a halt; the position is saved every second.
			game.Run("tap " + MOVE_BUTTON, "wait 3", "tap " + MOVE_BUTTON, "wait 3");
			float saved = game.Eval(() => PlayerPrefs.GetFloat("PetPos"));
			Assert.Equal(game.Eval(() => MyPet.distance), saved, 1);
			Assert.True(saved > 2f, "saved " + saved);

			game = game.Restart();

			// Born above the saved position, he lands on the lands laid around it.
			string shown = game.Run("wait 4", "show");
			Assert.Equal(saved, game.Eval(() => MyPet.distance), 1);
			Assert.Equal(4.5f, game.Eval(() => MyPet.altitude), 1);
			string furthest = saved.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			Assert.Contains("UIRoot/UITop/Distance/FurthestDistanceLabel: " + furthest + "m", shown);
			// He is at his furthest: no flag.
			Assert.DoesNotContain("World/LastProgressMarker", shown);
			Assert.DoesNotContain("Exception", game.log);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void AFlagMarksTheFurthestDistanceForAPetBornBehindIt()
	{
		using (var game = GameWithoutTutorial())
		{
			// He got to 54 m; then the world starts again (a new pet) and the scene is loaded anew.
			game.Do(() =>
			{
				MyPet.tf.position = new Vector3(54f, MyPet.altitude, 0f);
				ScoreManager.CheckDistance();
				WorldManager.ResetWorld();
				UnityEngine.SceneManagement.SceneManager.LoadScene(0);
			});
			string born = game.Run("wait 3", "show");
			Assert.Equal(0f, game.Eval(() => MyPet.distance), 1);
			Assert.Contains("World/LastProgressMarker at 54, 5", born);

			// Passing it takes it down.
			game.Do(() => MyPet.tf.position = new Vector3(55f, MyPet.altitude, 0f));
			Assert.DoesNotContain("World/LastProgressMarker", game.Run("wait 1", "show"));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ANewPetMeetsTheFirstObstacleOfAFreshWorld()
	{
		using (var game = GameWithoutTutorial())
		{
			// The old world had laid its rock; a new pet's world lays it again, not the next one.
			PutKillerOnThePet(game);
			string born = game.Run("wait 4", "tap UIRoot/UIDiagnosis/Panel/RestartButton", "wait 3", "show");
			Assert.Equal("Normal", game.Eval(() => MyPet.ai.currentState.ToString()));
			Assert.Contains("World/ObstacleLands/RockLand/Rock at 75, ", born);
			Assert.DoesNotContain("World/ObstacleLands/PondLand", born);
		}
	}

	[Fact]
	public void AKillerKnocksTheNewestMutationOffAndKillsAPetWithoutOne()
	{
		using (var game = GameWithoutTutorial())
		{
			GrowALeg(game);
			float before = game.Eval(() => MyPet.distance);
			PutKillerOnThePet(game);

			// The slow motion of a hit: 0.2 s of game time at a fifth of the speed.
			string hit = game.Run("wait 0.1", "show");
			Assert.Equal(0.2f, game.Eval(() => Time.timeScale), 3);
			Assert.Equal(0, game.Eval(() => MutationManager.mutationCount));
			Assert.Contains("LeftLeg/BloodFountainLimb(Clone)", hit);
			Assert.Equal("Normal", game.Eval(() => MyPet.ai.currentState.ToString()));

			string after = game.Run("wait 1.2", "show");
			Assert.Equal(1f, game.Eval(() => Time.timeScale));
			Assert.Equal("Normal", game.Eval(() => MyPet.ai.currentState.ToString()));
			Assert.False(game.Eval(() => MyPet.petMovement.allowMove));
			Assert.DoesNotContain(MOVE_BUTTON, after);
			Assert.DoesNotContain("World/Obstacles/Cactus", after);
			// Knocked a few body lengths along, not out of the world.
			game.Run("wait 5");
			Assert.InRange(game.Eval(() => MyPet.distance) - before, 2f, 20f);

			// Nothing left to lose: the next hit kills.
			PutKillerOnThePet(game);
			game.Run("wait 0.2");
			Assert.Equal("Dead", game.Eval(() => MyPet.ai.currentState.ToString()));
			Assert.Equal("Concussion", game.Eval(() => MyPet.ai.causeOfDeath.ToString()));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void WaterDrownsThePetEvenWithAMutation()
	{
		using (var game = GameWithoutTutorial())
		{
			GrowALeg(game);
			game.Do(() =>
			{
				GameObject pond = GameObject.Find("World").transform.Find("ObstacleLands/PondLand").gameObject;
				pond.transform.position = new Vector3(MyPet.distance - 5f, 0f, 0f);
				pond.SetActive(true);
				MyPet.tf.position = pond.transform.Find("Water").position;
			});
			game.Run("wait 0.5");
			Assert.Equal("Dead", game.Eval(() => MyPet.ai.currentState.ToString()));
			Assert.Equal("SoakedToDeath", game.Eval(() => MyPet.ai.causeOfDeath.ToString()));
			Assert.Equal(2f, game.Eval(() => MyPet.rb.drag));
			Assert.Equal(1, game.Eval(() => MutationManager.mutationCount));
		}
	}

	[Fact]
	public void TheFirstRewardBoxOfATutorialPlayedToItsEndUnlocksTheSkinnerBox()
	{
		using (var game = new GameHarness())
		{
			game.Run("wait 3");
			game.EndTutorialsBefore("None");
			Assert.True(game.Eval(() => RewardManager.isFirstReward));

			// Just short of the reward box at 100 m.
			game.Do(() => MyPet.tf.position = new Vector3(99.5f, MyPet.altitude, 0f));
			string panel = game.Run("wait 0.2", "show");
			Assert.Contains("Panel/Grid/RewardSlot1/SkinnerBoxReward/Caption: Skinner Box", panel);
			Assert.Contains("Panel/Grid/RewardSlot1/Amount: 1", panel);
			Assert.DoesNotContain("RewardSlot2", panel);

			game.Run("tap " + OK_BUTTON, "wait 0.5");
			Assert.False(game.Eval(() => RewardManager.isFirstReward));
			Assert.True(game.Eval(() => SkinnerManager.isSkinnerUnlocked));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void TheFirstRewardBoxAfterTheTutorialUnlocksABackgroundProp()
	{
		using (var game = GameWithoutTutorial())
		{
			GrowALeg(game);
			Assert.DoesNotContain("World/Props/Tree", game.Run("show"));

			// Walking from 95 m, he reaches the reward box at 100 m: the panel stops him and the time.
			game.Do(() => MyPet.tf.position = new Vector3(95f, MyPet.altitude, 0f));
			string panel = game.Run("tap " + MOVE_BUTTON, "wait 9", "show");
			Assert.Contains("UIRoot/UIProgressReward/Panel/BackgroundReward/ItemName: Tree Unlocked", panel);
			Assert.DoesNotContain("RewardSlot", panel);
			Assert.False(game.Eval(() => MyPet.petMovement.isMoving));
			Assert.Equal(0f, game.Eval(() => Time.timeScale));
			// He touches the box (a trigger) a little before its x.
			Assert.InRange(game.Eval(() => MyPet.distance), 96f, 100f);

			string closed = game.Run("tap " + OK_BUTTON, "wait 0.5", "show");
			Assert.DoesNotContain("UIRoot/UIProgressReward/Panel/Title", closed);
			Assert.Contains("World/Props/Tree at", closed);
			Assert.Equal(1, game.Eval(() => GameSaveManager.GetInt("numUnlockedProps", 0, true)));
			Assert.Equal(1f, game.Eval(() => Time.timeScale));

			// The next reward box is 100 m further.
			string next = game.Run("tap " + MOVE_BUTTON, "wait 1", "show");
			float left = game.Eval(() => 200f - MyPet.distance);
			Assert.Contains("UIRoot/UITop/Distance/RewardIndicator/RewardDistanceLabel: " + left.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "m", next);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void AtFiveHundredMetresTheRewardAndBonusBoxesGiveCoinsALifeAndASyringe()
	{
		using (var game = new GameHarness())
		{
			// Every prop already unlocked: the reward box gives coins and lives.
			game.Run("wait 3");
			game.Do(() => GameSaveManager.SetInt("numUnlockedProps", 3));
			game.Run("tap UIRoot/UITop/SkipTutorialButton", "wait 3");
			int lives = game.Eval(() => BuyPetManager.allowableBuyPetCount);
			int charges = game.Eval(() => SyringeManager.ownedSyringes.Sum(s => s.charge));

			// Just short of the two boxes at 500 m.
			game.Do(() =>
			{
				MyPet.tf.position = new Vector3(499.5f, MyPet.altitude, 0f);
				ScoreManager.SetNextRewardDistance();
			});
			string panel = game.Run("wait 0.2", "show");
			Assert.Contains("Panel/Grid/RewardSlot1/PoopReward/Caption: Coins", panel);
			Assert.Contains("Panel/Grid/RewardSlot1/Amount: 9", panel);
			Assert.Contains("Panel/Grid/RewardSlot2/LifeReward/Caption: Lives", panel);
			Assert.Contains("Panel/Grid/RewardSlot2/Amount: 1", panel);
			Assert.Contains("Panel/Grid/RewardSlot3/SyringeReward/Caption: Syringe", panel);
			Assert.Contains("Panel/Grid/RewardSlot4/PoopReward/Caption: Coins", panel);
			Assert.Contains("Panel/Grid/RewardSlot4/Amount: 4", panel);

			game.Run("tap " + OK_BUTTON, "wait 0.5");
			Assert.Equal(13, game.Eval(() => MoneyManager.coins));
			Assert.Equal(lives + 1, game.Eval(() => BuyPetManager.allowableBuyPetCount));
			Assert.Equal(charges + 1, game.Eval(() => SyringeManager.ownedSyringes.Sum(s => s.charge)));
			Assert.DoesNotContain("Exception", game.log);
		}
	}
}
