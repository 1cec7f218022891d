/*
 * Drives the menu, sub-menu, settings and back key through GameHarness scripts of tap, wait, key,
 * type and show commands, then checks the printed state, Time.timeScale, PlayerPrefs and the
 * managers' static flags. Widget paths are built from the prefix constants, and Open taps the menu
 * button and then a grid button with half-second waits between them. Tests that call Restart
 * reassign the game variable and dispose it in finally, so the harness that is disposed is always
 * the newest one. The redeem-code test points GAME_SERVER_DIR at a temporary folder before any
 * game starts, then clears the variable and deletes the folder afterwards.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The main menu, its sub-menu, the back key and the settings (issue 17).
/// </summary>
public class MenuTests
{
	const string MENU_BUTTON = "UIRoot/UIBottom/MenuButtons/MenuButton";
	/// <summary>
	/// Each panel prefix ends in a slash, so a child's name is simply appended, as in MENU +
	/// "CloseButton".
	/// </summary>
	const string MENU = "UIRoot/UIMenu/Panel/";
	const string SETTINGS = "UIRoot/UISettings/Panel/";
	const string INPUT = "UIRoot/UIInputBox/Panel/";

	/// <summary>
	/// A game past its tutorials (skipped), with no need: the menu button is there.
	/// </summary>
	static GameHarness ReadyGame()
	{
		return new GameHarness().SkipTutorial();
	}

	/// <summary>
	/// Opens the menu and taps one of its buttons.
	/// </summary>
	static void Open(GameHarness game, string menuButton)
	{
		// The menu gets 0.5 s to open before its grid button is tapped, and the chosen panel gets
		// 0.5 s more.
		game.Run("tap " + MENU_BUTTON, "wait 0.5", "tap " + MENU + "ScrollView/Grid/" + menuButton, "wait 0.5");
	}

	[Fact]
	public void TheMenuPausesTimeAndClosingItGoesBackToTheGame()
	{
		using (var game = ReadyGame())
		{
			string shown = game.Run("tap " + MENU_BUTTON, "wait 1", "show");
			Assert.Contains("state: MainMenu", shown);
			Assert.Contains(MENU + "ScrollView/Grid/ShopButton", shown);
			// While the menu is open, time is paused; closing it restores a timeScale of 1.
			Assert.Equal(0f, game.Eval(() => UnityEngine.Time.timeScale));

			shown = game.Run("tap " + MENU + "CloseButton", "wait 1", "show");
			Assert.Contains("state: Game", shown);
			Assert.DoesNotContain("  " + MENU + "CloseButton", shown);
			Assert.Equal(1f, game.Eval(() => UnityEngine.Time.timeScale));
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void TheMenuDoesNotOpenDuringANeedOrBeforeTheTutorialsAreDone()
	{
		// This uses a fresh harness with no SkipTutorial, so the boredom tutorial runs.
		using (var game = new GameHarness())
		{
			// The tutorial's first need (boredom) is on: the buttons are down and a tap does nothing.
			game.Run("wait 12");
			Assert.Equal(-48f, game.Eval(() => UnityEngine.GameObject.Find("MenuButtons").transform.localPosition.y));
			Assert.Contains("state: Game", game.Run("tap " + MENU_BUTTON, "wait 0.5", "show"));
		}
	}

	[Fact]
	public void TheBackKeyClosesTheTopPanelThenAsksBeforeQuitting()
	{
		using (var game = ReadyGame())
		{
			Open(game, "SettingsButton");

			// The settings close first, the menu stays; then the menu closes as its close button does.
			string shown = game.Run("key Escape", "show");
			Assert.DoesNotContain("  " + SETTINGS + "AudioButton", shown);
			Assert.Contains("state: MainMenu", shown);
			// The extra wait gives the menu time to close before the state and timeScale are read.
			shown = game.Run("key Escape", "wait 1", "show");
			Assert.Contains("state: Game", shown);
			Assert.Equal(1f, game.Eval(() => UnityEngine.Time.timeScale));

			// Nothing open: a toast, and a second press more than 2 s later only asks again.
			Assert.Contains("Etcetera: toast: Press again to quit.", game.Printed("key Escape"));
			Assert.Contains("Press again to quit.", game.Printed("wait 2.5", "key Escape"));
			Assert.False(game.Eval(() => UnityEngine.Engine.QuitRequested));
			// The previous press came after 2.5 s, over the 2 s limit, so it only asked again.
			// This one comes 1 s later, inside the limit, so it requests the quit.
			game.Run("wait 1", "key Escape");
			Assert.True(game.Eval(() => UnityEngine.Engine.QuitRequested));
		}
	}

	[Fact]
	public void TheSubMenuPagesRoundAndLikeUsPutsTheCigarOnThePet()
	{
		// Restart replaces the harness, so the game is disposed in finally rather than by a using
		// block.
		GameHarness game = ReadyGame();
		try
		{
			Open(game, "SubMenuButton");
			string printed = game.Printed("tap UIRoot/UISubMenu/LikeUsPanel/LikeUsButton");
			Assert.Contains("Application.OpenURL: https://www.facebook.com/", printed);
			Assert.Equal("Cigar", game.Eval(() => UnityEngine.PlayerPrefs.GetString("MouthAccessory")));

			// Left from the first page is the last one.
			string shown = game.Run("tap UIRoot/UISubMenu/LeftArrow", "show");
			Assert.Contains("UIRoot/UISubMenu/ClawMachinePanel/Title: Claw machine", shown);
			// From the last page, two right taps wrap to the first page and then reach the rate-us
			// page. Rating adds the glasses next to the cigar.
			shown = game.Run("tap UIRoot/UISubMenu/RightArrow", "tap UIRoot/UISubMenu/RightArrow", "tap UIRoot/UISubMenu/RateUsPanel/RateUsButton", "show");
			Assert.Contains("Pet/MouthHolder/Cigar at", shown);
			Assert.Contains("Pet/EyeHolder/Glasses at", shown);

			// A second like gives nothing more.
			game.Run("tap UIRoot/UISubMenu/LeftArrow", "tap UIRoot/UISubMenu/LikeUsPanel/LikeUsButton");
			// The mouth holder still has one child, so the second like added no second cigar.
			Assert.Equal(1, game.Eval(() => UnityEngine.GameObject.Find("MouthHolder").transform.childCount));

			Assert.Contains("state: Game", game.Run("tap UIRoot/UISubMenu/CloseButton", "wait 0.5", "show"));

			// The next run puts them on again.
			game = game.Restart();
			shown = game.Run("wait 1", "show");
			Assert.Contains("Pet/MouthHolder/Cigar at", shown);
			Assert.Contains("Pet/EyeHolder/Glasses at", shown);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void SettingsAreSavedAndReadBackOnTheNextRun()
	{
		GameHarness game = ReadyGame();
		try
		{
			Open(game, "SettingsButton");
			string shown = game.Run("show");
			Assert.Contains(SETTINGS + "AudioButton/AudioOn: Sound: on", shown);
			Assert.Contains(SETTINGS + "EnergyNotificationButton/LowEnergyOff: Energy reminder: off", shown);

			shown = game.Run("tap " + SETTINGS + "AudioButton", "tap " + SETTINGS + "EnergyNotificationButton", "show");
			Assert.Contains("Sound: off", shown);
			Assert.Contains("Energy reminder: on", shown);

			// The saved settings must be back in the managers straight after the restart, before
			// any wait.
			game = game.Restart();

			Assert.False(game.Eval(() => SettingManager.isAudioEnabled));
			Assert.True(game.Eval(() => NotificationLocalManager.isNotificationEnergyLocalEnabled));
			game.Run("wait 2");
			Open(game, "SettingsButton");
			shown = game.Run("show");
			// Each button now shows its other child object, AudioOff and LowEnergyOn, along with
			// the flipped labels.
			Assert.Contains(SETTINGS + "AudioButton/AudioOff: Sound: off", shown);
			Assert.Contains(SETTINGS + "EnergyNotificationButton/LowEnergyOn: Energy reminder: on", shown);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void ThreeQuickTapsOnTheSettingsTitleOpenTheRedeemCodeBoxAndAValidCodeGivesItsCoins()
	{
		string server = Path.Combine(Path.GetTempPath(), "brian-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(server, "redeem_codes"));
		// The code file is named in capitals, so the typed brian1 only matches once it is
		// upper-cased. A valid code gives the 30 coins in its JSON.
		File.WriteAllText(Path.Combine(server, "redeem_codes", "BRIAN1.json"), "{\"coins\": 30}");
		// The variable is set before ReadyGame creates the game, so the game sees the server from
		// launch.
		Environment.SetEnvironmentVariable("GAME_SERVER_DIR", server);
		try
		{
			using (var game = ReadyGame())
			{
				Open(game, "SettingsButton");

				// Too slow: the count starts again.
				string shown = game.Run("tap " + SETTINGS + "Title", "tap " + SETTINGS + "Title", "wait 1.2", "tap " + SETTINGS + "Title", "show");
				Assert.DoesNotContain("Redeem Code", shown);

				// These two quick taps plus the single tap left over from the previous step make
				// three in a row, which opens the box.
				shown = game.Run("tap " + SETTINGS + "Title", "tap " + SETTINGS + "Title", "show");
				Assert.Contains("UIRoot/UIInputBox/Panel/Title: Redeem Code", shown);
				Assert.Contains("UIRoot/UIInputBox/Panel/Subtitle: Enter your code", shown);

				// Typed in small letters, the code is sent in capitals.
				shown = game.Run("type " + INPUT + "Input brian1", "tap " + INPUT + "ConfirmButton", "wait 0.5", "show");
				Assert.Contains("UIRoot/UIMessageBox/Panel/Content: Code redeemed!", shown);
				Assert.Equal(30, game.Eval(() => MoneyManager.coins));

				// Three more taps reopen the box. An unknown code shows "Invalid code." and leaves
				// the coins at 30.
				shown = game.Run("tap UIRoot/UIMessageBox/Panel/CancelButton", "tap " + SETTINGS + "Title", "tap " + SETTINGS + "Title", "tap " + SETTINGS + "Title",
					"type " + INPUT + "Input nope", "tap " + INPUT + "ConfirmButton", "wait 0.5", "show");
				Assert.Contains("UIRoot/UIMessageBox/Panel/Content: Invalid code.", shown);
				Assert.Equal(30, game.Eval(() => MoneyManager.coins));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
			// The delete is recursive, so the redeem_codes folder and its file go too.
			Directory.Delete(server, true);
		}
	}
}
