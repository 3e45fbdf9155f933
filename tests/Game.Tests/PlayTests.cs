/*
 * Plays arcade levels, tutorial hints, bonus flags and the result screen through offline GameRun
 * sessions, and labels the shows that each assert reads with GameRun.Part. Collide, Throws and
 * Repeat build runs of commands that collection expressions splice into a session. Saved state
 * such as the current level or coins is set between sessions to reach a case directly. The last
 * theory calls GameplayController.Collides with plain angles.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>Arcade, tutorial, bonus, the result screen from the player; the collision rule.</summary>
public class PlayTests
{
	/// <summary>Two throws 0.1 s apart land a few degrees apart: the second one is lost.</summary>
	static readonly string[] Collide = { "key UpArrow", "wait 0.1", "key UpArrow", "wait 2" };

	/// <summary>A throw after each wait (seconds), then time for the result screen.</summary>
	static string[] Throws(params double[] waits)
	{
		// Each wait comes before its throw, and invariant culture keeps the decimal point on any
		// test machine. Throws(1, 1) gives "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait
		// 3".
		return waits.SelectMany(w => new[] { "wait " + w.ToString(CultureInfo.InvariantCulture), "key UpArrow" })
			.Append("wait 3").ToArray();
	}

	static string[] Repeat(int times, params string[] commands)
	{
		// Repeat(2, "a", "b") gives a, b, a, b.
		return Enumerable.Repeat(commands, times).SelectMany(c => c).ToArray();
	}

	[Fact]
	public void ArcadeWinPaysFifteenThenOneAndACollisionCostsALifeFromLevelTen()
	{
		GameRun game = new GameRun { Online = false };
		// A first session starts in level 1 with its hint. A replay from the level list pays +1,
		// and the Play button then starts the current level, 1-2, where Collide loses.
		string first = game.Play([
			"wait 2", "tap DialogTutorialOkButton", .. Throws(1, 1, 1, 1), "show win",
			"tap MenuButton", "wait 2", "tap ArcadeWindowButton", "wait 2", "tap Level3", "wait 1", "show locked",
			"tap DialogTutorialOkButton", "wait 1", "tap Level1", "wait 2", .. Throws(1, 1, 1, 1), "show replay",
			"tap MenuButton", "wait 2", "tap ArcadePlayButton", "wait 2", .. Collide, "show lost"]);
		string win = GameRun.Part(first, "show win");
		Assert.Contains("ResultLevelText \"1-1\"", win);
		Assert.Contains("ResultBigText \"WELL DONE!\"", win);
		Assert.Contains("CoinRewardText \"+15\"", win);
		Assert.Contains("DialogTutorialTitle \"Level locked\"", GameRun.Part(first, "show locked"));
		string replay = GameRun.Part(first, "show replay");
		Assert.Contains("CoinRewardText \"+1\"", replay);
		// 15 from the first win plus 1 from the replay.
		Assert.Contains("ResultCoinsText \"16\"", replay);
		string lost = GameRun.Part(first, "show lost");
		Assert.Contains("ResultLevelText \"1-2\"", lost);
		Assert.Contains("ResultSmallText \"Try again\"", lost);
		Assert.Contains("LifeLostUnlimited", lost);
		Assert.Equal(2, game.Saved.GetCurrentLevel());
		Assert.Equal(16, game.Pref("Player.Coins"));
		// The lost level 1-2 leaves the lives at 15; below level 10 a loss costs nothing.
		Assert.Equal(15, game.Pref("Player.CurrentLivesCount"));

		game.SetSaved("currentLevel", 10);
		string second = game.Play(["tap ArcadePlayButton", "wait 2", .. Collide, "show"]);
		Assert.Contains("LifeLostText \"-1\"", GameRun.Part(second, "show"));
		// From level 10 a collision costs one life: 15 becomes 14, and the level stays 10.
		Assert.Equal(14, game.Pref("Player.CurrentLivesCount"));
		Assert.Equal(10, game.Saved.GetCurrentLevel());
	}

	[Fact]
	public void AHintShowsBeforeItsLevelOnce()
	{
		GameRun game = new GameRun { Online = false };
		// The throw before the hint's OK must not be taken; after the hint a collision loses, and
		// Next retries the same level.
		string first = game.Play([
			"wait 2", "key UpArrow", "wait 1", "show hint", "tap DialogTutorialOkButton", "wait 1", .. Collide,
			"tap NextButton", "wait 2", "show retry"]);
		string hint = GameRun.Part(first, "show hint");
		Assert.Contains("DialogTutorialTitle \"HOW TO PLAY\"", hint);
		// The game waits for the hint: the throw was not taken.
		Assert.Contains("GamePinsCountText \"4\"", hint);
		string retry = GameRun.Part(first, "show retry");
		Assert.Contains("GameLevelText \"1-1\"", retry);
		Assert.DoesNotContain("HOW TO PLAY", retry);
		Assert.True(game.Saved.WasTutorialSeen(1));

		// Level 8 has its own hint.
		game.SetSaved("currentLevel", 8);
		string second = game.Play("tap ArcadePlayButton", "wait 2", "show");
		Assert.Contains("DialogTutorialTitle \"WATCH OUT\"", GameRun.Part(second, "show"));
	}

	[Fact]
	public void BonusFlagPlaysWithItsNameAndFlagsPastABorderWaitForTheirArcadeLevel()
	{
		GameRun game = new GameRun { Online = false };
		// A first session wins level 1 before the bonus tab is used.
		game.Play(["wait 2", "tap DialogTutorialOkButton", .. Throws(1, 1, 1, 1)]);
		string first = game.Play([
			"tap TabBonus", "wait 1", "tap BonusPlayButton", "wait 2", "show flag", .. Throws(1, 1, 1, 1), "show win"]);
		Assert.Contains("GameLevelText \"SLOVAKIA\"", GameRun.Part(first, "show flag"));
		string win = GameRun.Part(first, "show win");
		Assert.Contains("ResultLevelText \"Slovakia\"", win);
		Assert.Contains("ResultBigText \"WELL DONE!\"", win);
		// Winning the first flag moves bonus progress 0 to 2.
		Assert.Equal(2, game.Saved.GetBonusLevel(0));

		// Flag 6 is past the first border (arcade level 21): Play opens the flags, and the flag tells its level.
		game.SetSaved("bonusLevelProgress", new List<int> { 6 });
		string second = game.Play("tap TabBonus", "wait 1", "tap BonusPlayButton", "wait 2", "tap Flag6", "wait 1", "show");
		string locked = GameRun.Part(second, "show");
		Assert.Contains("BonusPlayIconBg [play_icon_bg/2]", locked);
		Assert.Contains("DialogTutorialMessage \"Unlocks at level 1-21\"", locked);
		// The locked flag opens a dialog and starts no bonus game.
		Assert.DoesNotContain("Gameplay - Bonus", second);
	}

	[Fact]
	public void ResultSkipsALostLevelFor500Then350AfterTenFailsAndTakesNothingWhenShort()
	{
		GameRun game = new GameRun { Online = false };
		game.Play("wait 1");
		game.SetSaved("currentLevel", 2);
		game.EditPrefs(p => p["Player.Coins"] = 400);
		// At level 2 with 400 coins, the first skip tap is short of 500 and takes nothing; ten
		// further losses follow before the skip is tapped again.
		string output = game.Play([
			"tap ArcadePlayButton", "wait 2", .. Collide, "tap SkipLevelButton", "wait 2", "show short",
			.. Repeat(10, ["tap NextButton", "wait 2", .. Collide]), "show tenth",
			"tap SkipLevelButton", "wait 5", "show skipped", "tap ShopButton", "wait 3", "show shop"]);
		string shortOfCoins = GameRun.Part(output, "show short");
		Assert.Contains("SkipPrice \"500\"", shortOfCoins);
		Assert.Contains("ResultCoinsText \"400\"", shortOfCoins);
		Assert.Contains("ResultSmallText \"Try again\"", shortOfCoins);
		Assert.Contains("SkipPrice \"350\"", GameRun.Part(output, "show tenth"));
		// 400 - 350, then the first win of the level pays 15.
		string skipped = GameRun.Part(output, "show skipped");
		Assert.Contains("ResultBigText \"WELL DONE!\"", skipped);
		// The level becomes 3.
		Assert.Contains("ResultCoinsText \"65\"", skipped);
		Assert.Contains("ScreenMain/SubScreens/Shop/ShopWindow", GameRun.Part(output, "show shop"));
		Assert.Equal(65, game.Pref("Player.Coins"));
		Assert.Equal(3, game.Saved.GetCurrentLevel());
	}

	[Fact]
	public void AWinOnTheLastLevelEndsTheGameWithItsClosingText()
	{
		GameRun game = new GameRun { Online = false };
		game.Play("wait 1");
		// The game's last level.
		game.SetSaved("currentLevel", 360);
		// Level 360 (8 dots on the circle, 11 to throw, speeds 138 and -83): throws timed into its gaps
		// from the start of play, with room for play to start up to 3 frames earlier or later.
		string output = game.Play([
			"tap ArcadePlayButton", "wait 0.93", .. Throws(0.1, 1.9, 1, 9.9, 5.5, 0.2, 9.5, 4.6, 1.4, 3.7, 6.3), "show end",
			"tap NextButton", "wait 2", "show menu"]);
		string end = GameRun.Part(output, "show end");
		Assert.Contains("ResultLevelText \"Congratulations!\"", end);
		Assert.Contains("ResultBigText \"GAME\"", end);
		Assert.Contains("ResultSmallText \"completed!\"", end);
		string menu = GameRun.Part(output, "show menu");
		Assert.Contains("ScreenMain/", menu);
		Assert.Contains("DialogTutorialMessage \"You have finished every level. New levels are coming soon!\"", menu);
		// A win on the last level leaves the current level at 360.
		Assert.Equal(360, game.Saved.GetCurrentLevel());
	}

	/// <summary>
	/// A collision needs a distance strictly below the minimum, measured the short way round the
	/// circle. For 5 against 345.1, 360 - 340.1 = 19.9, which is below 20, so the dots collide.
	/// </summary>
	[Theory]
	[InlineData(0f, new float[0], false)] // empty circle
	[InlineData(100f, new[] { 80f, 120f }, false)] // exactly the minimum on both sides: touching is allowed
	[InlineData(100f, new[] { 80f, 119.9f }, true)]
	[InlineData(350f, new[] { 10f }, false)] // across 0/360: 20 apart, not 340
	[InlineData(355f, new[] { 10f }, true)]
	[InlineData(5f, new[] { 345.1f }, true)]
	[InlineData(-90f, new[] { 270f }, true)] // any range: -90 is 270
	[InlineData(720f, new[] { 190f, 179f }, false)] // 720 is 0: 170 and 179 apart going the short way
	public void ADotCollidesOnlyCloserThanTheMinimumAngleTheShortWayRound(float angle, float[] stuck, bool collides)
	{
		// The minimum angle is 20 in every case.
		Assert.Equal(collides, GameplayController.Collides(angle, stuck, 20f));
	}
}
