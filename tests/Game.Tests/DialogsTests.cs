using Xunit;

/// <summary>J6 pause, J18 settings, J11 rate prompt, J21 player info; the text dialogs and the dialog queue.</summary>
public class DialogsTests
{
	private static readonly string[] IntoLevelOne = { "wait 2", "tap DialogTutorialOkButton", "wait 1" };

	private static string[] Then(string[] first, params string[] more)
	{
		string[] all = new string[first.Length + more.Length];
		first.CopyTo(all, 0);
		more.CopyTo(all, first.Length);
		return all;
	}

	/// <summary>J6: the back key and the pause button stop the play; back or Continue resumes it, Menu leaves.</summary>
	[Fact]
	public void PauseStopsThePlayContinueResumesAndMenuLeaves()
	{
		string output = new GameRun().Play(Then(IntoLevelOne,
			"key Escape", "wait 1", "show",
			"key UpArrow", "wait 1", "show #paused",
			"key Escape", "wait 1", "key UpArrow", "wait 1", "show #resumed",
			"tap PauseButton", "wait 1", "tap PauseContinueButton", "wait 1", "show #continued",
			"key UpArrow", "wait 1", "show #thrown",
			"tap PauseButton", "wait 1", "tap PauseMenuButton", "wait 2", "show #menu"));

		Assert.Contains("DialogPauseTitle \"PAUSE\"", GameRun.Part(output, "show"));
		Assert.Contains("GamePinsCountText \"4\"", GameRun.Part(output, "show #paused"));
		string resumed = GameRun.Part(output, "show #resumed");
		Assert.Contains("GamePinsCountText \"3\"", resumed);
		Assert.DoesNotContain("DialogPause", resumed);
		Assert.DoesNotContain("DialogPause", GameRun.Part(output, "show #continued"));
		Assert.Contains("GamePinsCountText \"2\"", GameRun.Part(output, "show #thrown"));
		string menu = GameRun.Part(output, "show #menu");
		Assert.Contains("ScreenMain/", menu);
		Assert.DoesNotContain("ScreenGameplay/", menu);
	}
}
