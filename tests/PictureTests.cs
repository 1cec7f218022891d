/*
 * Drives the game's picture features through the harness command lines and checks the results both
 * on screen (show output) and inside the game (AlbumManager, HandBookManager, MyPet via Eval). The
 * helpers TakeAndSave, OpenAlbum and AlbumCount bundle the taps and waits the album tests repeat.
 * Tests that check what survives a restart use try/finally rather than using, because Restart
 * returns a new harness that replaces the variable, and a using variable cannot be reassigned.
 */
using System.IO;
using Xunit;

/// <summary>
/// Pictures (issue 18): the camera button's selfie and its share panel (share, save, close), the
/// album (counter, arrows, delete, kept across runs), the pictures of a death and of a grown
/// mutation, and the handbook's tips (unlocked by events, read when shown, the button while unread,
/// the need waiting for them during the tutorial).
/// </summary>
public class PictureTests
{
	/// <summary>
	/// Path prefixes of the panels, joined with a child's name to build tap targets and expected
	/// show lines.
	/// </summary>
	const string SHARE = "UIRoot/UIShare/Panel/";
	const string ALBUM = "UIRoot/UIAlbum/Panel/";
	const string HANDBOOK = "UIRoot/UIHandbook/Panel/";
	const string HANDBOOK_BUTTON = "UIRoot/UIBottom/HandbookButton";
	/// <summary>The bottom handbook button as show lists it among what can be tapped.</summary>
	const string HANDBOOK_BUTTON_SHOWN = "  " + HANDBOOK_BUTTON + "\n";

	/// <summary>
	/// A selfie from the camera button, kept in the album (Save) and its share panel closed.
	/// </summary>
	static void TakeAndSave(GameHarness game)
	{
		// Save comes before Close: closing the share panel without saving drops the picture, as
		// the closing test checks.
		game.Run("tap UIRoot/UITop/CameraButton", "wait 0.5", "tap " + SHARE + "SaveButton", "tap " + SHARE + "CloseButton", "wait 0.2");
	}

	/// <summary>
	/// Goes through the menu to the album and returns the show output, so callers can check the
	/// counter and slots.
	/// </summary>
	static string OpenAlbum(GameHarness game)
	{
		return game.Run("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.2",
			"tap UIRoot/UIMenu/Panel/ScrollView/Grid/AlbumButton", "wait 0.2", "show");
	}

	static int AlbumCount(GameHarness game)
	{
		return game.Eval(() => AlbumManager.albumItemCount);
	}

	[Fact]
	public void ASavedSelfieIsInTheAlbumAndDeletingItTakesItOut()
	{
		using (var game = new GameHarness())
		{
			// SkipTutorial returns the same harness, so Run chains on it; the 0.5 s wait lets the
			// share panel open before show.
			string taken = game.SkipTutorial().Run("tap UIRoot/UITop/CameraButton", "wait 0.5", "show");
			Assert.Contains(SHARE + "SaveButton\n", taken);
			Assert.True(game.Eval(() => MyPet.ai.isPetPaused));
			// The first saved selfie is expected under this name in the harness's own persistent
			// folder.
			string file = Path.Combine(game.persistentDataPath, "1I0.png");
			Assert.True(File.Exists(file));
			// The screenshot camera's 256 x 256 picture (PNG header: width, height).
			byte[] png = File.ReadAllBytes(file);
			// The range 16..24 takes bytes 16 to 23: two four-byte big-endian fields, and 0,0,1,0
			// is 0x100 = 256.
			Assert.Equal(new byte[] { 0, 0, 1, 0, 0, 0, 1, 0 }, png[16..24]);

			// Printed captures the console, where the share sheet is written.
			Assert.Contains("Etcetera: share sheet", game.Printed("tap " + SHARE + "ShareButton"));
			game.Run("tap " + SHARE + "SaveButton", "tap " + SHARE + "CloseButton", "wait 0.2");
			// The trailing newline matches the button's own line and not a deeper path under it.
			Assert.DoesNotContain(SHARE + "SaveButton\n", game.Run("show"));
			Assert.False(game.Eval(() => MyPet.ai.isPetPaused));
			Assert.Equal(1, AlbumCount(game));

			string album = OpenAlbum(game);
			Assert.Contains(ALBUM + "PictureCount: 1/1", album);
			Assert.Contains(ALBUM + "ScrollView/Grid/AlbumSlot1_00\n", album);

			string deleted = game.Run("tap " + ALBUM + "DeleteButton", "wait 0.2", "show");
			Assert.Equal(0, AlbumCount(game));
			Assert.False(File.Exists(file));
			Assert.DoesNotContain("AlbumSlot1_00", deleted);
			Assert.DoesNotContain("PictureCount", deleted);
			Assert.DoesNotContain("Exception", game.log);
		}
	}

	[Fact]
	public void ClosingTheShareWithoutSavingDropsThePicture()
	{
		using (var game = new GameHarness())
		{
			// No SkipTutorial here: the camera is used during the tutorial, and the panel is
			// closed unsaved.
			game.Run("wait 2", "tap UIRoot/UITop/CameraButton", "wait 0.5", "tap " + SHARE + "CloseButton", "wait 0.2");
			Assert.False(File.Exists(Path.Combine(game.persistentDataPath, "1I0.png")));
			Assert.Equal(0, AlbumCount(game));
		}
	}

	[Fact]
	public void TheArrowsWrapAndStillStepOneByOneAfterADelete()
	{
		using (var game = new GameHarness())
		{
			game.SkipTutorial();
			for (int i = 0; i < 3; i++)
				TakeAndSave(game);
			Assert.Contains(ALBUM + "PictureCount: 3/3", OpenAlbum(game));
			// The album opens on the last picture, so Right from 3/3 wraps to 1/3 and Left wraps
			// back to 3/3.
			Assert.Contains(ALBUM + "PictureCount: 1/3", game.Run("tap " + ALBUM + "RightArrow", "show"));
			Assert.Contains(ALBUM + "PictureCount: 3/3", game.Run("tap " + ALBUM + "LeftArrow", "show"));

			// The middle one goes: the album opens on the last again, and left reaches the first.
			game.Run("tap " + ALBUM + "LeftArrow", "tap " + ALBUM + "DeleteButton", "wait 0.2");
			// One Left moved to the middle picture (2/3), which is the one deleted.
			Assert.Equal(2, AlbumCount(game));
			Assert.Contains(ALBUM + "PictureCount: 2/2", game.Run("show"));
			string left = game.Run("tap " + ALBUM + "LeftArrow", "show");
			Assert.Contains(ALBUM + "PictureCount: 1/2", left);
			Assert.Contains(ALBUM + "ScrollView/Grid/AlbumSlot1_00\n", left);

			// A new picture takes a name no kept one has: the three files are all there.
			game.Run("tap " + ALBUM + "CloseButton", "tap UIRoot/UIMenu/Panel/CloseButton", "wait 0.2");
			TakeAndSave(game);
			Assert.Equal(3, AlbumCount(game));
			// Each kept path still has its file, so the new picture overwrote none of them.
			Assert.Equal(3, game.Eval(() => AlbumManager.albumItems.ConvertAll(item => item.filePath).FindAll(System.IO.File.Exists).Count));
			// The three paths are distinct, so no two items share one file.
			Assert.Equal(3, game.Eval(() => new System.Collections.Generic.HashSet<string>(AlbumManager.albumItems.ConvertAll(item => item.filePath)).Count));
		}
	}

	[Fact]
	public void PicturesOfAnEarlierRunAreInTheAlbum()
	{
		// try/finally, because Restart replaces game and the last harness must still be disposed.
		GameHarness game = new GameHarness();
		try
		{
			game.SkipTutorial();
			TakeAndSave(game);
			// Restart quits with saving and reopens the same folder; the album is counted at once,
			// before any wait.
			game = game.Restart();

			Assert.Equal(1, AlbumCount(game));
			game.Run("wait 3");
			Assert.Contains(ALBUM + "PictureCount: 1/1", OpenAlbum(game));
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void ADeathTakesFivePicturesAndUnlocksTheTipOfItsCause()
	{
		using (var game = new GameHarness())
		{
			game.Run("wait 2");
			// Kills the pet directly, skipping any need; six seconds leave time for all five
			// pictures.
			game.Do(() => MyPet.ai.DoDie(DiagnosisType.Boredom));
			game.Run("wait 6");
			Assert.Equal(5, AlbumCount(game));
			for (int i = 0; i < 5; i++)
				Assert.True(File.Exists(Path.Combine(game.persistentDataPath, "1Ideath_" + i + ".png")));
			// A boredom death unlocks the Bored tip as the oldest unread one.
			Assert.True(game.Eval(() => HandBookManager.oldestUnreadItem.type == HandbookType.Bored));
			// Hidden while he is dead, the button shows with the unread tip once he lives again.
			Assert.DoesNotContain(HANDBOOK_BUTTON_SHOWN, game.Run("show"));
			Assert.Contains(HANDBOOK_BUTTON_SHOWN, game.Run("tap UIRoot/UIDiagnosis/Panel/ReviveButton", "wait 3", "show"));
			// Revived, the pictures of the death are gone.
			Assert.Equal(0, AlbumCount(game));
		}
	}

	[Fact]
	public void AGrownMutationTakesAPictureForTheAlbum()
	{
		using (var game = new GameHarness())
		{
			const string SLOT = "UIRoot/UISyringes/Panel/ScrollView/Grid/SyringeSlot_C_00";
			game.SkipTutorial().Run("wait 2", "tap UIRoot/UIBottom/MenuButtons/SyringeButton", "wait 0.5",
				"tap " + SLOT, "tap " + SLOT + "/UseButton", "wait 1", "drag Syringe 0 -5", "wait 2", "tap UIRoot/UIMessageBox/Panel/CancelButton", "wait 1");
			// The syringe has been used but the mutation has not grown yet, so no picture.
			Assert.Equal(0, AlbumCount(game));
			// Moving the clock on by 60 s lets the mutation finish, which adds one picture.
			game.Run("clock 60", "wait 2");
			Assert.Equal(1, game.Eval(() => MutationManager.appliedMutationCount));
			Assert.Equal(1, AlbumCount(game));
		}
	}

	[Fact]
	public void TheHandbookShowsTheOldestUnreadTipAndKeepsWhatWasRead()
	{
		GameHarness game = new GameHarness();
		try
		{
			game.SkipTutorial();
			Assert.DoesNotContain(HANDBOOK_BUTTON_SHOWN, game.Run("show"));
			game.Do(() => HandBookManager.UpdateHandbook(HandbookType.Bored));
			// Unlocking the same tip twice still leaves one tip, as the 1/1 counter below shows.
			game.Do(() => HandBookManager.UpdateHandbook(HandbookType.Bored));
			Assert.Contains(HANDBOOK_BUTTON_SHOWN, game.Run("show"));

			// A lone tip has no "NEW" mark; read, the button goes.
			string first = game.Run("tap " + HANDBOOK_BUTTON, "wait 0.2", "show");
			Assert.Contains(HANDBOOK + "Description: IF BORED, POKE SLOWLY.", first);
			Assert.Contains(HANDBOOK + "PictureCount: 1/1", first);
			Assert.DoesNotContain("NewLabel", first);
			Assert.True(game.Eval(() => HandBookManager.HasViewedContent(HandbookType.Bored)));
			Assert.DoesNotContain(HANDBOOK_BUTTON_SHOWN, game.Run("tap " + HANDBOOK + "CloseButton", "wait 0.2", "show"));
			// Closing the handbook unpauses the pet.
			Assert.False(game.Eval(() => MyPet.ai.isPetPaused));

			game.Do(() => HandBookManager.UpdateHandbook(HandbookType.Shower));
			string second = game.Run("tap " + HANDBOOK_BUTTON, "wait 0.2", "show");
			Assert.Contains(HANDBOOK + "Description: SHOWER WHEN DIRTY, STOP WHEN CLEAN", second);
			// The second tip opens marked NEW among two.
			Assert.Contains(HANDBOOK + "NewLabel: NEW", second);
			Assert.Contains(HANDBOOK + "PictureCount: 2/2", second);
			// While the panel shows the last unread tip, the bottom button is not listed.
			Assert.DoesNotContain(HANDBOOK_BUTTON_SHOWN, second);
			// Left goes back to the first tip, already read, so it has no NEW mark.
			Assert.DoesNotContain("NewLabel", game.Run("tap " + HANDBOOK + "LeftArrow", "wait 0.2", "show"));
			game.Run("tap " + HANDBOOK + "CloseButton");

			game = game.Restart();
			// What was read is kept across the restart.
			Assert.True(game.Eval(() => HandBookManager.hasViewedAllContents));
			Assert.DoesNotContain(HANDBOOK_BUTTON_SHOWN, game.Run("wait 3", "show"));
			// With the bottom button hidden, the handbook is reached through the menu.
			string again = game.Run("tap UIRoot/UIBottom/MenuButtons/MenuButton", "wait 0.2", "tap UIRoot/UIMenu/Panel/ScrollView/Grid/HandbookButton", "wait 0.2", "show");
			Assert.Contains(HANDBOOK + "PictureCount: 2/2", again);
			Assert.DoesNotContain("NewLabel", again);
		}
		finally
		{
			game.Dispose();
		}
	}

	[Fact]
	public void DuringTheTutorialTheNeedWaitsUntilEveryTipIsRead()
	{
		using (var game = new GameHarness())
		{
			// The tutorial is not skipped, so the next need would be the boredom tutorial's.
			game.Run("wait 2");
			game.Do(() => HandBookManager.UpdateHandbook(HandbookType.Bored));
			// With a tip unread, 20 s pass and no need starts.
			game.Run("wait 20");
			Assert.Equal("none", NeedName(game));

			game.Run("tap " + HANDBOOK_BUTTON, "wait 0.2", "tap " + HANDBOOK + "CloseButton", "wait 12");
			// Once every tip has been read, the need starts within 12 s.
			Assert.Equal("BoredomSystem", NeedName(game));
		}
	}

	static string NeedName(GameHarness game)
	{
		// "none" stands for no current need, so the result is always a plain string.
		return game.Eval(() => MyPet.ai.currentNeed == null ? "none" : MyPet.ai.currentNeed.GetType().Name);
	}
}
