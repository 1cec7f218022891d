using Xunit;

/// <summary>
/// Upgrades from the menu's upgrade page, timed on the real-world clock (issue 20).
/// </summary>
public class UpgradeTests
{
	const string UPGRADE_BUTTON = "UIRoot/UIMenu/Panel/ScrollView/Grid/UpgradeButton";
	// The first row of the page: Stomach, the first row of UpgradeDatabase.
	const string FIRST_BUY = "UIRoot/UIMenu/UpgradePanel/ScrollView/Grid/Item/BuyButton";

	/// <summary>
	/// A game past its tutorials (skipped) with the given coins, on the menu's upgrade page.
	/// </summary>
	static GameHarness GameOnUpgradePage(int coins)
	{
		var game = new GameHarness().SkipTutorial();
		game.Do(() => MoneyManager.AddCoins(coins));
		game.Run("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.5", "tap " + UPGRADE_BUTTON, "wait 0.5");
		return game;
	}

	static float StomachBar(GameHarness game)
	{
		return game.Eval(() => UnityEngine.Object.FindObjectOfType<UIUpgradeSlot>().barSprite.fillAmount);
	}

	[Fact]
	public void ABoughtUpgradeRaisesTheLevelWhenItsTimeHasPassed()
	{
		using (var game = GameOnUpgradePage(60))
		{
			string shown = game.Run("show");
			Assert.Contains("UIRoot/UIMenu/UpgradePanel/ScrollView/Grid/Item/Name: Stomach", shown);
			Assert.Contains("UIRoot/UIMenu/UpgradePanel/ScrollView/Grid/Item/Name: ExtraCoin", shown);
			Assert.Contains(FIRST_BUY + "/Price: 50[Poop]", shown);

			// Buying pays and closes the page; the upgrade button then shows the running one.
			shown = game.Run("tap " + FIRST_BUY, "wait 1.5", "tap " + UPGRADE_BUTTON, "show");
			Assert.Equal(10, game.Eval(() => MoneyManager.coins));
			Assert.Contains("UIRoot/UIMenu/UpgradePanel/Title: Upgrades (off screen)", shown);
			Assert.Contains("UIRoot/UIMenu/Panel/BoostPanel/UpgradeName: Upgrading\\nStomach", shown);
			Assert.Contains("UIRoot/UIMenu/Panel/BoostPanel/BoostTimer: Time Left \\n0:00:5", shown);
			Assert.Contains("UIRoot/UIMenu/Panel/BoostPanel/BoostButton/BoostCost: $10", shown);

			// Stomach level 1 takes a minute.
			game.Run("wait 60");
			Assert.Equal(1, game.Eval(() => PetData.stomachLevel));
			Assert.Equal(0.25f, StomachBar(game));
			Assert.Contains(FIRST_BUY + "/Price: 100[Poop]", game.Run("show"));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void BoostingFinishesTheUpgradeAtOnceForItsCost()
	{
		using (var game = GameOnUpgradePage(50))
		{
			game.Run("tap " + FIRST_BUY, "wait 1.5", "tap " + UPGRADE_BUTTON);

			// Not enough for the boost: the box, the upgrade still runs.
			string shown = game.Run("tap UIRoot/UIMenu/Panel/BoostPanel/BoostButton", "show");
			Assert.Contains("Not enough Coin", shown);
			Assert.Equal(0, game.Eval(() => PetData.stomachLevel));

			game.Do(() => MoneyManager.AddCoins(15));
			game.Run("tap UIRoot/UIMessageBox/Panel/CancelButton", "tap UIRoot/UIMenu/Panel/BoostPanel/BoostButton", "wait 0.5");
			Assert.Equal(1, game.Eval(() => PetData.stomachLevel));
			Assert.Equal(5, game.Eval(() => MoneyManager.coins));
			Assert.False(game.Eval(() => UpgradeManager.currentUpgradeData != null));
			Assert.DoesNotContain("  UIRoot/UIMenu/Panel/BoostPanel", game.Run("show"));
		}
	}

	[Fact]
	public void WithoutEnoughCoinsNothingStarts()
	{
		using (var game = GameOnUpgradePage(49))
		{
			string shown = game.Run("tap " + FIRST_BUY, "wait 1.5", "show");
			Assert.Contains("UIRoot/UIMessageBox/Panel/Title: Not enough Coin", shown);
			Assert.Equal(49, game.Eval(() => MoneyManager.coins));
			Assert.False(game.Eval(() => UpgradeManager.currentUpgradeData != null));
		}
	}

	[Fact]
	public void ARunningUpgradeAndItsLevelSurviveARestart()
	{
		GameHarness game = GameOnUpgradePage(50);
		try
		{
			game.Run("tap " + FIRST_BUY, "wait 2");
			game = game.Restart();

			Assert.Equal("Stomach", game.Eval(() => UpgradeManager.currentUpgradeData.upgradeType.ToString()));
			game.Run("clock 60", "wait 1.5");
			Assert.Equal(1, game.Eval(() => PetData.stomachLevel));

			// The level is kept too.
			game = game.Restart();
			game.Run("wait 0.5");
			Assert.Equal(1, game.Eval(() => PetData.stomachLevel));
			Assert.Equal(0.25f, StomachBar(game));
		}
		finally
		{
			game.Dispose();
		}
	}
}
