using Xunit;

/// <summary>
/// The shop: syringes bought with coins, coin packs through billing, the message boxes (issue 16).
/// </summary>
public class ShopTests
{
	const string PAGES = "UIRoot/UIShops/Panel/ScrollView/Pages/";

	/// <summary>
	/// A game past its tutorials (skipped) with the given coins and the shop opened from the menu.
	/// </summary>
	static GameHarness GameInShop(int coins)
	{
		var game = new GameHarness().SkipTutorial();
		game.Do(() => MoneyManager.AddCoins(coins));
		game.Run("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.5", "tap UIRoot/UIMenu/Panel/ScrollView/Grid/ShopButton", "wait 0.5");
		return game;
	}

	[Fact]
	public void BuyingASyringePaysPutsItInStorageAndRaisesItsPrice()
	{
		using (var game = GameInShop(100))
		{
			string shown = game.Run("show");
			Assert.Contains(PAGES + "SyringeShop/Slot1/Cost: 25\n", shown);
			Assert.Contains(PAGES + "SyringeShop/Slot1/Amount: x1", shown);
			string name = game.Eval(() => ShopManager.saleSyringes[0].syringe.name);
			Assert.Contains(PAGES + "SyringeShop/Slot1/Name: " + name, shown);

			shown = game.Run("tap " + PAGES + "SyringeShop/Slot1", "wait 0.5", "show");
			Assert.Equal(75, game.Eval(() => MoneyManager.coins));
			Assert.Contains("coins 75", shown);
			Assert.True(game.Eval(() => SyringeManager.ownedSyringes.Exists(s => s.name == name)));
			Assert.Contains(PAGES + "SyringeShop/Slot1/Cost: 50\n", shown);
			Assert.Contains(PAGES + "SyringeShop/Slot1/Owned: 1", shown);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void WithoutEnoughCoinsTheBoxOpensTheCoinPage()
	{
		using (var game = GameInShop(10))
		{
			int owned = game.Eval(() => SyringeManager.ownedSyringes.Count);
			string shown = game.Run("tap " + PAGES + "SyringeShop/Slot1", "wait 0.5", "show");
			Assert.Contains("UIRoot/UIMessageBox/Panel/Title: Not enough Coin", shown);
			Assert.Equal(10, game.Eval(() => MoneyManager.coins));
			Assert.Equal(owned, game.Eval(() => SyringeManager.ownedSyringes.Count));

			shown = game.Run("tap UIRoot/UIMessageBox/Panel/ConfirmButton", "wait 0.5", "show");
			Assert.DoesNotContain("Not enough Coin", shown);
			Assert.Contains(PAGES + "CoinShop/Slot1/Title: Bag of Poop\n", shown);
			Assert.Contains(PAGES + "SyringeShop/Slot1/Cost: 25 (off screen)", shown);
		}
	}

	[Fact]
	public void TheArrowsPageRoundAndTheCoinLabelOpensTheCoinPage()
	{
		using (var game = GameInShop(0))
		{
			// From the syringe page (the first) left is the combo page (the last).
			string shown = game.Run("tap UIRoot/UIShops/Panel/LeftArrow", "wait 0.2", "show");
			Assert.Contains(PAGES + "ComboShop/Slot1/Title: Unlimited\n", shown);
			shown = game.Run("tap UIRoot/UIShops/Panel/RightArrow", "wait 0.2", "show");
			Assert.Contains(PAGES + "SyringeShop/Slot1/Cost: 25\n", shown);

			shown = game.Run("tap UIRoot/UIShops/Panel/CloseButton", "wait 0.2", "show");
			Assert.DoesNotContain("  " + PAGES, shown);

			shown = game.Run("tap UIRoot/UIMenu/Panel/CloseButton", "wait 0.5", "tap UIRoot/UITop/CoinsButton", "wait 0.5", "show");
			Assert.Contains(PAGES + "CoinShop/Slot2/Title: Bucket of Poop\n", shown);
			Assert.Contains(PAGES + "CoinShop/Slot2/Cost: US$4.99\n", shown);
		}
	}

	[Fact]
	public void WhenBillingPaysThePurchaseIsGranted()
	{
		using (var game = GameInShop(5))
		{
			game.Do(() => BillingManager.SetPaysForTest(true));
			string shown = game.Run("tap UIRoot/UIShops/Panel/RightArrow", "wait 0.2", "tap " + PAGES + "CoinShop/Slot2", "wait 0.5", "show");
			Assert.Equal(605, game.Eval(() => MoneyManager.coins));
			Assert.Contains("coins 605", shown);

			// Unlimited is bought once: its slot locks.
			shown = game.Run("tap UIRoot/UIShops/Panel/RightArrow", "wait 0.2", "tap " + PAGES + "ComboShop/Slot1", "wait 0.5", "show");
			Assert.True(game.Eval(() => ShopManager.isUnlimited));
			Assert.Contains(PAGES + "ComboShop/Slot1/Lock/Label: Owned", shown);
			// The combo page set up again while shown keeps its prices.
			Assert.Contains(PAGES + "ComboShop/Slot2/Cost: US$2.99\n", shown);
		}
	}

	[Fact]
	public void WithStorageFullMakeRoomAsks()
	{
		using (var game = new GameHarness().SkipTutorial())
		{
			game.Do(() => MoneyManager.AddCoins(100));
			// Storage full: no slot beyond the syringes held (none of them on sale).
			game.Do(() => SyringeManager.unlockedSlotCount = SyringeManager.ownedSyringes.Count);
			Assert.False(game.Eval(() => SyringeManager.hasAvailableSlot));
			string name = game.Eval(() => ShopManager.saleSyringes[0].syringe.name);

			// Opened from the coin label, in the game (not from the menu).
			game.Run("tap UIRoot/UITop/CoinsButton", "wait 0.5", "tap UIRoot/UIShops/Panel/LeftArrow", "wait 0.2");
			string shown = game.Run("tap " + PAGES + "SyringeShop/Slot1", "wait 0.2", "show");
			Assert.Contains("UIRoot/UIMessageBox/Panel/Content: Make room for " + name + "?", shown);
			Assert.Equal(75, game.Eval(() => MoneyManager.coins));
		}
	}
}
