using System.Collections.Generic;
using Xunit;

/// <summary>Endless mode, locked until level 16; a run scores, keeps the top score and pays score/10 coins.</summary>
public class EndlessTests
{
	/// <summary>Throws every pause seconds, count times.</summary>
	private static IEnumerable<string> Throws(int count, string pause)
	{
		for (int i = 0; i < count; i++)
		{
			yield return "key UpArrow";
			yield return "wait " + pause;
		}
	}

	[Fact]
	public void LockedUntilLevel15IsBeatenThenUnlocksWithItsAnimationOnce()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", 15);

		List<string> c = new List<string> { "wait 4", "tap TabEndless", "wait 1", "tap EndlessPlayButton", "wait 1", "show locked",
			"tap DialogTutorialOkButton", "wait 1", "tap TabArcade", "wait 1", "tap ArcadePlayButton", "wait 3.6" };
		// Level 15 (one dot already on the circle) is won with this pace, started up to 8 frames sooner or later.
		c.AddRange(Throws(6, "0.3"));
		c.AddRange(new[] { "wait 4", "show won", "tap RateBackButton", "wait 1", "tap MenuButton", "wait 2", "tap TabEndless",
			"wait 0.5", "show unlocking", "wait 2", "show unlocked" });
		string output = game.Play(c.ToArray());

		Assert.Contains("DialogTutorialMessage \"Endless mode unlocks at level 16.\"", GameRun.Part(output, "show locked"));
		Assert.Contains("ResultBigText \"WELL DONE!\"", GameRun.Part(output, "show won"));
		Assert.Contains("EndlessUnlockedText \"UNLOCKED!\"", GameRun.Part(output, "show unlocking"));
		string unlocked = GameRun.Part(output, "show unlocked");
		Assert.Contains("EndlessSmallText \"Top score\"", unlocked);
		Assert.Contains("EndlessPlayIcon [icons/17]", unlocked);
		Assert.True(game.GetSaved<bool>("endlessUnlocked"));

		// The next session shows the unlocked section at once, without the animation.
		string next = GameRun.Part(game.Play("wait 4", "tap TabEndless", "wait 0.5", "show"), "show");
		Assert.DoesNotContain("UNLOCKED!", next);
		Assert.Contains("EndlessSmallText \"Top score\"", next);
	}

	[Fact]
	public void ARunScoresEndsOnACollisionKeepsTheTopScoreAndPaysATenth()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", 16);
		game.SetSaved("endlessUnlocked", true);
		game.EditPrefs(p => p["Player.Coins"] = 1000);

		List<string> c = new List<string> { "wait 4", "tap TabEndless", "wait 3", "tap EndlessPlayButton", "wait 2" };
		// 12 dots stick, then two in quick succession: the 13th sticks, the 14th is lost.
		c.AddRange(Throws(12, "0.2"));
		c.AddRange(new[] { "key UpArrow", "wait 0.1", "key UpArrow", "wait 4", "show first", "tap NextButton", "wait 2" });
		c.AddRange(Throws(3, "0.2"));
		c.AddRange(new[] { "key UpArrow", "wait 0.1", "key UpArrow", "wait 4", "show second" });
		string output = game.Play(c.ToArray());

		string first = GameRun.Part(output, "show first");
		Assert.Contains("ResultSmallText \"New top score!\\n13\"", first);
		Assert.Contains("ResultCoinsText \"1001\"", first);
		// A lower score keeps the top score (4 dots pay round(0.4) = 0 coins).
		string second = GameRun.Part(output, "show second");
		Assert.Contains("ResultSmallText \"Top score\\n13\"", second);
		Assert.Equal(1001, game.Pref("Player.Coins"));
		Assert.Equal(13, game.GetSaved<int>("endlessTopScore"));
		Assert.Equal(2, game.GetSaved<int>("endlessNumOfPlays"));
	}
}
