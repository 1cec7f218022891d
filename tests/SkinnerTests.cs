using Xunit;

/// <summary>
/// The skinner box (issue 21): unlocked when the tutorial ends, its button counts down to "OPEN",
/// a tap drops the box and its prize reaches its place (coins, a syringe in storage with its
/// pop-up, a life), the count starts again, is kept across runs and starts over for a new pet; the
/// bought boost opens the box by itself and shows its timer slot, which leads to the shop.
/// </summary>
public class SkinnerTests
{
	const string BUTTON = "UIRoot/UIBottom/MenuButtons/SkinnerButton";
	const string TIMER = BUTTON + "/Timer: ";
	const string BOOST_SLOT = "UIRoot/UITimedSlots/Grid/SkinnerTimedSlot";

	/// <summary>
	/// A game past its tutorial (the skip button): the box is unlocked and counts down.
	/// </summary>
	static GameHarness UnlockedGame()
	{
		var game = new GameHarness().SkipTutorial();
		return game;
	}

	/// <summary>
	/// Lets the count run out (real time passes) and taps the button when it reads "OPEN".
	/// </summary>
	static string OpenBox(GameHarness game)
	{
		string open = game.Run("clock 60", "wait 1", "show");
		Assert.Contains(TIMER + "OPEN", open);
		return game.Run("tap " + BUTTON, "wait 1", "show");
	}

	/// <summary>
	/// Drops a box whose random prize is the given one: the random state is set so the box's draw
	/// lands on it (past the two tutorial boxes).
	/// </summary>
	static void DropBoxWith(GameHarness game, int roll)
	{
		game.Do(() => UnityEngine.PlayerPrefs.SetInt("SkinnerBoxCount", 2));
		game.Do(() =>
		{
			int seed = 0;
			do
			{
				UnityEngine.Random.InitState(++seed);
			} while (UnityEngine.Random.Range(0, 100) != roll);
			UnityEngine.Random.InitState(seed);
			SkinnerBox.DropBox();
		});
	}

	/// <summary>All the charges in storage.</summary>
	static int Charges(GameHarness game)
	{
		return game.Eval(() =>
		{
			int charges = 0;
			foreach (Syringe syringe in SyringeManager.ownedSyringes)
				charges += syringe.charge;
			return charges;
		});
	}

	static int BoxCount(GameHarness game)
	{
		return game.Eval(() => UnityEngine.PlayerPrefs.GetInt("SkinnerBoxCount", 0));
	}

	[Fact]
	public void OnceUnlockedTheBoxCountsDownOpensWithAPrizeAndCountsAgain()
	{
		using (var game = new GameHarness())
		{
			game.Run("wait 2");
			Assert.DoesNotContain(BUTTON, game.Run("show"));
			string unlocked = game.Run("tap UIRoot/UITop/SkipTutorialButton", "wait 2", "show");
			Assert.True(game.Eval(() => SkinnerManager.isSkinnerUnlocked));
			Assert.Contains(TIMER + "44", unlocked);
			// Real time counts it down; the game's time stays short of the first need.
			Assert.Contains(TIMER + "34", game.Run("clock 9", "wait 1", "show"));

			// Not open yet: a tap does nothing.
			game.Run("tap " + BUTTON);
			Assert.DoesNotContain("SkinnerBox/Box at", game.Run("show"));

			// The first box holds a common syringe: it pops up and goes to storage.
			int syringes = Charges(game);
			string dropped = OpenBox(game);
			Assert.Contains("MainCamera/SkinnerBox/Box at", dropped);
			Assert.Contains("UIRoot/UISkinnerSyringePopUp/SyringeItem/Name: ", dropped);
			Assert.Equal(syringes + 1, Charges(game));
			// The next box comes sooner (the 1st to 5th): 15 s.
			Assert.Contains(TIMER + "15", dropped);

			string gone = game.Run("wait 3", "show");
			Assert.DoesNotContain("SkinnerBox/Box at", gone);
			Assert.DoesNotContain("UISkinnerSyringePopUp/SyringeItem", gone);

			// The second one holds 15 coins, popping out of the box one by one (the need that came
			// meanwhile, which hides the bottom buttons, ended first).
			int coins = game.Eval(() => MoneyManager.coins);
			game.Do(() => MechanicManager.StopSystem());
			OpenBox(game);
			game.Run("wait 3");
			Assert.Equal(coins + 15, game.Eval(() => MoneyManager.coins));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ALifeRollAddsALife()
	{
		using (var game = UnlockedGame())
		{
			// Rolls 78-79: a life.
			int lives = game.Eval(() => BuyPetManager.allowableBuyPetCount);
			DropBoxWith(game, 78);
			game.Run("wait 3");
			Assert.Equal("Life", game.Eval(() => SkinnerManager.skinnerPrize.ToString()));
			Assert.Equal(lives + 1, game.Eval(() => BuyPetManager.allowableBuyPetCount));
		}
	}

	[Fact]
	public void TheCountIsKeptAcrossRunsAndStartsOverForANewPet()
	{
		GameHarness game = UnlockedGame();
		try
		{
			game.Run("wait 10");
			game = game.Restart();
			Assert.True(game.Eval(() => SkinnerManager.isSkinnerUnlocked));
			Assert.Contains(TIMER + "32", game.Run("wait 2", "show"));

			// He dies and the player takes a new pet (a life) on the diagnosis screen.
			game.Do(() => MyPet.ai.DoDie(DiagnosisType.Boredom));
			game.Run("wait 6", "tap UIRoot/UIDiagnosis/Panel/RestartButton", "wait 1.5");
			Assert.Equal(2, game.Eval(() => PetData.petNumber));
			Assert.Contains(TIMER + "43", game.Run("wait 2", "show"));
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void TheBoostOpensTheBoxByItselfAndItsSlotLeadsToTheShop()
	{
		using (var game = UnlockedGame())
		{
			Assert.DoesNotContain(BOOST_SLOT, game.Run("show"));
			// Bought in the shop's combo page (its third slot), billing paying.
			game.Do(() => BillingManager.SetPaysForTest(true));
			game.Run("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.5", "tap UIRoot/UIMenu/Panel/ScrollView/Grid/ShopButton", "wait 0.5",
				"tap UIRoot/UIShops/Panel/RightArrow", "wait 0.2", "tap UIRoot/UIShops/Panel/RightArrow", "wait 0.2",
				"tap UIRoot/UIShops/Panel/ScrollView/Pages/ComboShop/Slot3", "wait 0.5", "tap UIRoot/UIShops/Panel/CloseButton", "tap UIRoot/UIMenu/Panel/CloseButton");
			string boosted = game.Run("wait 1", "show");
			Assert.Contains(BOOST_SLOT + "/Time: ", boosted);
			Assert.True(game.Eval(() => SkinnerManager.boostedSkinner));

			// The box comes every 2 s and drops with no tap.
			game.Run("wait 2");
			int boxes = BoxCount(game);
			Assert.True(boxes >= 1);
			game.Run("wait 3");
			Assert.True(BoxCount(game) > boxes);

			game.Run("tap " + BOOST_SLOT, "wait 0.5");
			Assert.True(game.Eval(() => UIShops.isShopShown));

			// When the boost ends its slot goes.
			game.Run("clock 600", "wait 1.5");
			Assert.False(game.Eval(() => SkinnerManager.boostedSkinner));
			Assert.DoesNotContain(BOOST_SLOT, game.Run("show"));
		}
	}
}
