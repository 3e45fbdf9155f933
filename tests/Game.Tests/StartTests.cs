using Xunit;

/// <summary>J1: the loading scene loads the main scene; the first session goes straight into level 1.</summary>
public class StartTests
{
	[Fact]
	public void FirstSessionPlaysLevelOneLaterOnesOpenTheMenu()
	{
		GameRun game = new GameRun();
		string first = game.Play("wait 1", "show");
		Assert.Contains("Analytics: screen Gameplay - Arcade", first);
		Assert.Contains("GameLevelText \"1-1\"", GameRun.Part(first, "show"));

		string second = game.Play("wait 1", "show");
		Assert.DoesNotContain("Gameplay - Arcade", second);
		Assert.Contains("ScreenMain/", GameRun.Part(second, "show"));
	}
}
