using Xunit;

/// <summary>
/// Syringes (issue 12): the storage, injecting a mutation that grows in real time, finishing it
/// early, selling, unlocking slots, and curing sickness (or dying of vitamin deficiency).
/// </summary>
public class SyringeTests
{
	const string SLOT = "UIRoot/UISyringes/Panel/ScrollView/Grid/SyringeSlot_C_00";
	const string CONFIRM = "UIRoot/UIMessageBox/Panel/ConfirmButton";
	const string CANCEL = "UIRoot/UIMessageBox/Panel/CancelButton";

	/// <summary>
	/// A game past its tutorials (the skip button), free of needs, with the storage open.
	/// </summary>
	static GameHarness GameWithStorageOpen()
	{
		var game = new GameHarness().SkipTutorial();
		game.Run("wait 2", "tap UIRoot/UIBottom/MenuButtons/SyringeButton", "wait 0.5");
		Assert.True(game.Eval(() => UISyringes.isInstanceShown));
		return game;
	}

	/// <summary>
	/// Uses the default syringe from the open storage, drags it onto the pet's head and says no to
	/// the reminder the first seed asks for.
	/// </summary>
	internal static string Inject(GameHarness game)
	{
		return game.Run("tap " + SLOT, "tap " + SLOT + "/UseButton", "wait 1",
			"drag Syringe 0 -5", "wait 2", "tap " + CANCEL, "wait 1", "show");
	}

	[Fact]
	public void AnInjectedSyringeGrowsAPartThatIsSaved()
	{
		GameHarness game = GameWithStorageOpen();
		try
		{
			string storage = game.Run("show");
			Assert.Contains(SLOT + "/Name: Chicken_Leg", storage);
			Assert.Contains(SLOT + "/ChargeCounter/Charges: x20", storage);
			// Closed and opened twice more, its slots stay where they were (on screen).
			for (int i = 0; i < 2; i++)
				game.Run("tap UIRoot/UISyringes/Panel/HideButton", "wait 1", "tap UIRoot/UIBottom/MenuButtons/SyringeButton", "wait 1");

			string injected = Inject(game);
			Assert.Contains("Status: Leg Mutation!", injected);
			Assert.Contains("LimbHolder/Head/Chicken_Leg1-S/Embryo", injected);
			Assert.Contains("UIRoot/UITimedSlots/Grid/MutationTimedSlot(Clone)/Time: 0:00:5", injected);
			Assert.Equal(19, game.Eval(() => SyringeManager.ownedSyringes[0].charge));

			string grown = game.Run("clock 60", "wait 2", "show");
			Assert.Contains("LimbHolder/Head/Chicken_Leg1 at", grown);
			Assert.DoesNotContain("MutationTimedSlot(Clone)/Time", grown);
			Assert.Equal(1, game.Eval(() => MutationManager.mutationCount));

			game = game.Restart();
			Assert.Contains("LimbHolder/Head/Chicken_Leg1 at", game.Run("wait 2", "show"));
			Assert.Equal(19, game.Eval(() => SyringeManager.ownedSyringes[0].charge));
			Assert.DoesNotContain("Exception", game.log);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void TappingTheTimerFinishesTheMutationForCoinsWhenThereAreEnough()
	{
		using (var game = GameWithStorageOpen())
		{
			Inject(game);
			const string TIMER = "UIRoot/UITimedSlots/Grid/MutationTimedSlot(Clone)";

			string refused = game.Run("tap " + TIMER, "show");
			Assert.Contains("Content: Finish Mutation for 1", refused);
			Assert.Contains("Title: Not enough Coin", game.Run("tap " + CONFIRM, "show"));
			game.Run("tap " + CANCEL);
			Assert.Equal(1, game.Eval(() => MutationManager.mutationSeedCount));

			game.Do(() => MoneyManager.AddCoins(3));
			string finished = game.Run("tap " + TIMER, "tap " + CONFIRM, "wait 1", "show");
			Assert.Contains("LimbHolder/Head/Chicken_Leg1 at", finished);
			Assert.DoesNotContain("MutationTimedSlot(Clone)/Time", finished);
			Assert.Equal(2, game.Eval(() => MoneyManager.coins));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void SellingAllOrOneChargeGivesCoins()
	{
		using (var game = GameWithStorageOpen())
		{
			// One charge of a common syringe sells for a coin (the slot's hidden SellOneButton).
			game.Run("tap " + SLOT);
			game.Do(() => UnityEngine.Object.FindObjectOfType<UISyringeSlot>().OnSellSingleClick());
			game.Run("tap " + CONFIRM);
			Assert.Equal(1, game.Eval(() => MoneyManager.coins));
			Assert.Contains(SLOT + "/ChargeCounter/Charges: x19", game.Run("show"));

			string asked = game.Run("tap " + SLOT, "tap " + SLOT + "/SellAllButton", "show");
			Assert.Contains("Content: Sell for 19", asked);
			string sold = game.Run("tap " + CONFIRM, "wait 0.5", "show");
			Assert.Equal(20, game.Eval(() => MoneyManager.coins));
			Assert.Contains("Grid/SyringeSlot_Y_00/Name: EMPTY", sold);
			Assert.Equal(0, game.Eval(() => SyringeManager.ownedSyringeCount));

			// An empty slot offers the shop.
			Assert.Contains("Content: Buy some more Syringe?", game.Run("tap UIRoot/UISyringes/Panel/ScrollView/Grid/SyringeSlot_Y_00", "show"));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ALockedSlotUnlocksForTwentyFiveCoins()
	{
		using (var game = GameWithStorageOpen())
		{
			const string LOCKED = "UIRoot/UISyringes/Panel/ScrollView/Grid/SyringeSlot_Z_08";
			game.Do(() => MoneyManager.AddCoins(24));
			Assert.Contains("Content: Unlock for 25", game.Run("tap " + LOCKED, "show"));
			Assert.Contains("Title: Not enough Coin", game.Run("tap " + CONFIRM, "show"));
			game.Run("tap " + CANCEL);
			Assert.Equal(8, game.Eval(() => SyringeManager.unlockedSlotCount));

			game.Do(() => MoneyManager.AddCoins(1));
			string unlocked = game.Run("tap " + LOCKED, "tap " + CONFIRM, "wait 0.5", "show");
			Assert.Equal(0, game.Eval(() => MoneyManager.coins));
			Assert.Equal(9, game.Eval(() => SyringeManager.unlockedSlotCount));
			Assert.Contains("Grid/SyringeSlot_Y_08/Name: EMPTY", unlocked);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ASickPetIsCuredByASyringe()
	{
		using (var game = new GameHarness())
		{
			StartSickness(game);
			// The storage opens by itself, in Use mode: no way back but a syringe.
			string opened = game.Run("wait 2.5", "show");
			Assert.Contains("Status: Sick", opened);
			Assert.Contains(SLOT + "/Name: Chicken_Leg", opened);
			Assert.DoesNotContain("UISyringes/Panel/HideButton", opened);

			string cured = game.Run("tap " + SLOT, "tap " + SLOT + "/UseButton", "wait 1", "drag Syringe 0 -5", "wait 1.2", "show");
			Assert.Contains("Status: CURED!", cured);
			Assert.Equal("Normal", game.Eval(() => MyPet.ai.currentState.ToString()));
			game.Run("wait 15");
			Assert.Equal("alive", NeedsTests.CauseOfDeath(game));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ASickPetNotInjectedIn15SecondsDiesOfVitaminDeficiency()
	{
		using (var game = new GameHarness())
		{
			StartSickness(game);
			game.Run("wait 2.5", "tap " + SLOT, "tap " + SLOT + "/UseButton", "wait 14");
			Assert.Equal("alive", NeedsTests.CauseOfDeath(game));
			game.Run("wait 1.5");
			Assert.Equal("VitaminDeficiency", NeedsTests.CauseOfDeath(game));
		}
	}

	[Fact]
	public void APetAtTheMostMutationsIsNeverMadeSick()
	{
		using (var game = GameWithStorageOpen())
		{
			// Sickness is drawn while a mutation can be taken, and never once the level's two are grown.
			Assert.Contains("SyringeSystem", SixtyNeeds(game));

			Inject(game);
			game.Run("clock 60", "wait 2", "tap UIRoot/UIBottom/MenuButtons/SyringeButton", "wait 0.5");
			Inject(game);
			game.Run("clock 60", "wait 2");
			Assert.Equal(2, game.Eval(() => MutationManager.mutationCount));
			Assert.DoesNotContain("SyringeSystem", SixtyNeeds(game));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void APetThatDiesDuringAnInjectionIsInjectedAfterItsRevive()
	{
		using (var game = new GameHarness())
		{
			// The syringe reaches him just before the 15 s run out; he dies within its second.
			StartSickness(game);
			game.Run("wait 2.5", "tap " + SLOT, "tap " + SLOT + "/UseButton", "wait 13.8", "drag Syringe 0 -5", "wait 1");
			Assert.Equal("VitaminDeficiency", NeedsTests.CauseOfDeath(game));

			game.Run("wait 5", "tap UIDiagnosis/Panel/ReviveButton", "wait 1", "tap UIRoot/UIBottom/HandbookButton", "wait 1", "tap UIRoot/UIHandbook/Panel/CloseButton");
			NeedsTests.WaitForState(game, "Sick");
			string cured = game.Run("wait 2.5", "tap " + SLOT, "tap " + SLOT + "/UseButton", "wait 1", "drag Syringe 0 -5", "wait 1.2", "show");
			Assert.Contains("Status: CURED!", cured);
		}
	}

	/// <summary>
	/// The needs drawn sixty times in a row after the tutorials (several sickness cycles).
	/// </summary>
	static string SixtyNeeds(GameHarness game)
	{
		return game.Eval(() =>
		{
			string names = string.Empty;
			for (int i = 0; i < 60; i++)
				names += MechanicManager.GetRandomSystem().GetType().Name + " ";
			return names;
		});
	}

	/// <summary>
	/// Ends the tutorials before sickness's, so the first need is sickness, and waits for it.
	/// </summary>
	static void StartSickness(GameHarness game)
	{
		game.EndTutorialsBefore("Sickness");
		NeedsTests.WaitForState(game, "Sick");
	}
}
