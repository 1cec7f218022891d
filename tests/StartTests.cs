using Xunit;

/// <summary>
/// The start: a fresh game greets and the pet soon needs something.
/// </summary>
public class StartTests
{
	[Fact]
	public void AFreshStartGreetsAndThenANeedArises()
	{
		using (var game = new GameHarness())
		{
			string greeting = game.Run("wait 2", "show");
			Assert.Contains("Hi I'm Brian", greeting);
			Assert.Contains("need none", greeting);

			// The first need of the tutorial is boredom: the status bar and the bubble say so.
			string later = game.Run("wait 10", "show");
			Assert.Equal("BoredomSystem", game.Eval(() => MyPet.ai.currentNeed == null ? null : MyPet.ai.currentNeed.GetType().Name));
			Assert.Equal("Bored", game.Eval(() => MyPet.ai.currentState.ToString()));
			Assert.Contains("UIRoot/UIGameplay/StatusBar/Status: Bored", later);
			Assert.Contains("emotion lonelySprite", later);

			Assert.DoesNotContain("Exception", game.log);
		}
	}
}
