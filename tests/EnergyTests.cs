using UnityEngine;
using Xunit;

/// <summary>
/// Energy: the bar on UITop empties on the real-world clock; running out kills the pet (NoEnergy)
/// and opens the energy shop; buying an item pays coins and fills the bar.
/// </summary>
public class EnergyTests
{
	const string SHOP = "UIRoot/UIEnergy/Panel/";

	/// <summary>The fill of UITop's energy bar, which the stamina bar shows too.</summary>
	static float Bar(GameHarness game)
	{
		float top = game.Eval(() => Object.FindObjectOfType<UITop>().energyBarSprite.fillAmount);
		float stamina = game.Eval(() => ((UISprite)Scene.Get(Object.FindObjectOfType<UIStaminaBar>(), "_barSprite")).fillAmount);
		Assert.Equal(top, stamina);
		return top;
	}

	[Fact]
	public void RunningOutKillsThePetAndOpensTheShopWhereBuyingFillsTheBar()
	{
		using (var game = new GameHarness())
		{
			// The first launch grants the first row: a day.
			game.Run("wait 2");
			Assert.Equal(86400, game.Eval(() => EnergyManager.expireTotalSeconds));
			game.Run("clock 43200", "wait 1");
			Assert.InRange(Bar(game), 0.49f, 0.51f);

			string dead = game.Run("clock 43300", "wait 8", "show");
			Assert.Equal("Dead Dead", DeathTests.Where(game));
			// He is killed once, not by a second death started in the same second.
			Assert.Single(game.log.Split('\n'), l => l.Contains("DoDie(NoEnergy"));
			Assert.Contains("UIRoot/UIDiagnosis/Panel/Title: No Energy!", dead);
			Assert.Contains(SHOP + "ScrollView/Grid/Item1/Description: One day of energy", dead);
			Assert.Contains(SHOP + "ScrollView/Grid/Item1/Cost: 50[Poop]", dead);
			Assert.DoesNotContain(SHOP + "BackButton", dead);
			Assert.Equal(0f, Bar(game));

			game.Do(() => MoneyManager.AddCoins(60));
			string bought = game.Run("tap UIEnergy/Panel/ScrollView/Grid/Item1", "wait 1", "show");
			Assert.Equal(10, game.Eval(() => MoneyManager.coins));
			Assert.InRange(Bar(game), 0.99f, 1f);
			Assert.DoesNotContain(SHOP, bought);
			Assert.Contains("UIRoot/UIMessageBox/Panel/Title: Reminder", bought);
			// Bought energy does not revive him; a revive does, and he stays alive.
			Assert.Equal("Dead Dead", DeathTests.Where(game));
			game.Run("tap UIMessageBox/Panel/CancelButton", "tap UIDiagnosis/Panel/ReviveButton", "wait 3");
			Assert.Equal("Game Normal", DeathTests.Where(game));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void BuyingWithoutEnoughCoinsShowsTheBoxAndShorterItemsAreSetAside()
	{
		using (var game = new GameHarness())
		{
			string shop = game.Run("wait 2", "tap UITop/EnergyBar", "show");
			Assert.Contains(SHOP + "BackButton", shop);

			string refused = game.Run("tap UIEnergy/Panel/ScrollView/Grid/Item3", "show");
			Assert.Contains("UIRoot/UIMessageBox/Panel/Title: Not enough Coin", refused);
			Assert.Contains(SHOP + "ScrollView/Grid/Item3", refused);
			Assert.Equal(86400, game.Eval(() => EnergyManager.expireTotalSeconds));

			// A week bought: the one-day and three-day items are shorter than the time left.
			game.Do(() => MoneyManager.AddCoins(250));
			game.Run("tap UIMessageBox/Panel/CancelButton", "tap UIEnergy/Panel/ScrollView/Grid/Item3", "tap UIMessageBox/Panel/CancelButton");
			Assert.Equal(604800, game.Eval(() => EnergyManager.expireTotalSeconds));
			Assert.Equal(0, game.Eval(() => MoneyManager.coins));
			string again = game.Run("tap UITop/EnergyBar", "show");
			Assert.Contains(SHOP + "ScrollView/Grid/Item3/Description: A week of energy", again);
			Assert.Contains("UIRoot/UIEnergy/Item1/Description: One day of energy (off screen)", again);
			Assert.Contains("UIRoot/UIEnergy/Item2/Description: Three days of energy (off screen)", again);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ANewPetAfterTheEnergyRanOutStartsWithTheNoEnergyDeathAndTheShop()
	{
		using (var game = new GameHarness())
		{
			game.SkipTutorial().Run("clock 86500", "wait 8");
			Assert.Equal("Dead Dead", DeathTests.Where(game));

			// The scene is built again: the expiry is found at its start.
			string reborn = game.Run("tap UIDiagnosis/Panel/RestartButton", "wait 8", "show");
			Assert.Equal(2, game.Eval(() => PetData.petNumber));
			Assert.Equal("Dead Dead", DeathTests.Where(game));
			Assert.Contains("UIRoot/UIDiagnosis/Panel/Title: No Energy!", reborn);
			Assert.Contains(SHOP + "ScrollView/Grid/Item1", reborn);
			Assert.DoesNotContain(SHOP + "BackButton", reborn);
			Assert.DoesNotContain("Exception", game.log);
		}
	}
}
