using System.Collections.Generic;
using Xunit;

/// <summary>The revive offered after a loss past half the dots, from current level 7 on.</summary>
public class ReviveTests
{
	/// <summary>A game whose first session has passed, now at this current level with these coins.</summary>
	private static GameRun At(int level, int coins)
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", level);
		game.EditPrefs(p => p["Player.Coins"] = coins);
		return game;
	}

	/// <summary>Throws at a steady pace (the dots stick), then two in quick succession (the second is lost).</summary>
	private static IEnumerable<string> ThrowsThenLose(int steady)
	{
		for (int i = 0; i < steady; i++)
		{
			yield return "key UpArrow";
			yield return "wait 1";
		}
		yield return "key UpArrow";
		yield return "wait 0.12";
		yield return "key UpArrow";
		yield return "wait 1";
	}

	[Fact]
	public void RevivesCost100Then300Then500AndTheFourthLossEnds()
	{
		GameRun game = At(8, 1000);
		List<string> c = new List<string> { "wait 4", "tap ArcadePlayButton", "wait 2", "tap DialogTutorialOkButton", "wait 1" };
		c.AddRange(ThrowsThenLose(3));
		c.AddRange(new[] { "show 1", "tap ReviveCoinsButton", "wait 2", "show back" });
		c.AddRange(ThrowsThenLose(0));
		c.AddRange(new[] { "show 2", "tap ReviveCoinsButton", "wait 2" });
		c.AddRange(ThrowsThenLose(0));
		c.AddRange(new[] { "show 3", "tap ReviveCoinsButton", "wait 2" });
		c.AddRange(ThrowsThenLose(0));
		c.AddRange(new[] { "wait 2", "show end" });
		string output = game.Play(c.ToArray());

		Assert.Contains("ReviveCoinsValue \"100\"", GameRun.Part(output, "show 1"));
		// The lost dot (the 5th of 8) is back to throw, and play goes on.
		string back = GameRun.Part(output, "show back");
		Assert.Contains("GamePinsCountText \"4\"", back);
		Assert.DoesNotContain("DialogRevive", back);
		Assert.Contains("ReviveCoinsValue \"300\"", GameRun.Part(output, "show 2"));
		Assert.Contains("ReviveCoinsValue \"500\"", GameRun.Part(output, "show 3"));
		string end = GameRun.Part(output, "show end");
		Assert.Contains("ResultSmallText \"Try again\"", end);
		Assert.Contains("ResultCoinsText \"100\"", end);
		Assert.Equal(100, game.Pref("Player.Coins"));
	}

	[Fact]
	public void ShortOfCoinsItOffersAVideoAndDeclinesByItself()
	{
		GameRun game = At(7, 50);
		List<string> c = new List<string> { "wait 4", "tap ArcadePlayButton", "wait 2" };
		c.AddRange(ThrowsThenLose(3));
		c.AddRange(new[] { "show offer", "wait 1", "show later", "wait 3", "show end" });
		string output = game.Play(c.ToArray());

		string offer = GameRun.Part(output, "show offer");
		Assert.Contains("ReviveAdButton", offer);
		Assert.DoesNotContain("ReviveCoinsButton", offer);
		Assert.Contains("ReviveCountdown \"3\"", offer);
		Assert.Contains("ReviveCountdown \"2\"", GameRun.Part(output, "show later"));
		Assert.Contains("ResultSmallText \"Try again\"", GameRun.Part(output, "show end"));
		Assert.Equal(50, game.Pref("Player.Coins"));
	}

	[Fact]
	public void InEndlessPastTwentyDotsTheLostDotComesBack()
	{
		GameRun game = At(16, 1000);
		game.SetSaved("endlessUnlocked", true);
		List<string> c = new List<string> { "wait 4", "tap TabEndless", "wait 3", "tap EndlessPlayButton", "wait 2" };
		// 20 dots stick at a steady pace, then two in quick succession: the 21st sticks, the 22nd is lost.
		for (int i = 0; i < 20; i++)
		{
			c.Add("key UpArrow");
			c.Add("wait 0.18");
		}
		c.AddRange(new[] { "key UpArrow", "wait 0.1", "key UpArrow", "wait 1", "show offer", "tap ReviveCoinsButton", "wait 2", "show back" });
		string output = game.Play(c.ToArray());

		Assert.Contains("ReviveCoinsValue \"100\"", GameRun.Part(output, "show offer"));
		string back = GameRun.Part(output, "show back");
		Assert.Contains("GameScoreText \"21\"", back);
		Assert.Contains("EndlessThrower/EndlessDot21 ", back);
		Assert.DoesNotContain("DialogRevive", back);
	}

	/// <summary>Level 6 as current level, or a loss within the first half of the dots: no offer.</summary>
	[Theory]
	[InlineData(6, 2, false)]
	[InlineData(7, 1, false)]
	[InlineData(7, 2, true)]
	public void OfferedFromLevel7PastHalfTheDots(int currentLevel, int steady, bool offered)
	{
		GameRun game = At(currentLevel, 1000);
		List<string> c = new List<string> { "wait 4", "tap ArcadePlayButton", "wait 2" };
		c.AddRange(ThrowsThenLose(steady));
		c.Add("show");
		string shown = GameRun.Part(game.Play(c.ToArray()), "show");

		Assert.Equal(offered, shown.Contains("DialogRevive"));
	}
}
