/*
 * Drives the shop's lucky wheel through GameRun sessions and checks the printed prizes, analytics
 * lines and saved PlayerPrefs. GameRun.Steps splits each session's output at its "> done" lines,
 * so s[i] is what command i printed, and index 0 also holds the start-up. The first test spins,
 * takes the video's second spin, then moves the saved rotation time a day back to show the wheel
 * free again. Other tests cut the video short with Escape and play offline. The theory sets state
 * on the static DataController and calls ShopWindow.CanShowLuckyWheel directly, without a player
 * process.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The daily lucky wheel, from the shop.</summary>
public class LuckyWheelTests
{
	/// <summary>
	/// Reads N from the first "Lucky wheel prize: N coins" match; with no match it fails and prints
	/// the step, so a spin that never happened shows what was printed instead.
	/// </summary>
	private static int Prize(string step)
	{
		Match m = Regex.Match(step, @"Lucky wheel prize: (\d+) coins");
		Assert.True(m.Success, "no prize in: " + step);
		return int.Parse(m.Groups[1].Value);
	}

	[Fact]
	public void SpinPaysVideoGivesSecondSpinAndTheWheelWaitsUntilTheNextDay()
	{
		GameRun game = GameRun.Started();
		string[] s = GameRun.Steps(game.Play(
			"tap TabShop", "wait 2", "show",                       // 0-2
			"tap ShopSpins", "wait 1",                             // 3-4
			"press 300 1000", "move 900 1000", "release",          // 5-7: a swipe while the wheel shows
			"tap LuckyWheelSpinButton", "wait 1",                  // 8-9
			"tap LuckyWheelSecondTryButton", "wait 6", "show",     // 10-12
			"tap LuckyWheelSpinButton", "wait 4", "show",          // 13-15
			"press 300 1000", "move 900 1000", "release", "wait 1")); // 16-19: the same swipe after
		Assert.Contains("ShopSpinsText \"Free spin!\"", s[2]);
		Assert.Contains("Lucky_Wheel_Open / From Shop", s[3]);
		// Steps 5-7 are the press, move and release while the wheel is open, and the swipe must
		// not close the shop; the same swipe at steps 16 and later, with the wheel gone, must
		// close it.
		Assert.DoesNotContain("Close window Shop", string.Concat(s.Skip(5).Take(3)));
		// The prize line may print during the tap or during the wait after it, so both steps are
		// joined before reading it.
		int first = Prize(s[8] + s[9]);
		Assert.Contains("Video_Lucky_Wheel", s[11]);
		Assert.Contains("LuckyWheelSpinText \"SPIN\"", s[12]);
		int second = Prize(s[13] + s[14]);
		Assert.Contains("Save lucky wheel time", s[14]);
		Assert.DoesNotContain("DialogLuckyWheel", s[15]);
		Assert.Contains("ShopNoSpinsText \"Next free spin in\"", s[15]);
		Assert.Contains("Close window Shop", string.Concat(s.Skip(16)));

		Assert.Equal(first + second, game.Pref("Player.Coins"));
		// The cut-short test expects 1 here, so the second count comes only from a video watched
		// to its end.
		Assert.Equal(2, game.Pref("Player.SpecialLuckySpins"));
		// The rotation time is saved as a string of milliseconds; it must lie within two minutes
		// before GameRun.Now, the slack for the session's own run time.
		long saved = long.Parse((string)game.Prefs["Player.LastLuckyWheelRotation"]);
		Assert.InRange(GameRun.Now - saved, 0, 120000);

		// Later the same day: the countdown; a day after the spin: a free spin again.
		string later = GameRun.Steps(game.Play("tap TabShop", "wait 2", "show"))[2];
		Assert.Contains("ShopNextSpinTimer", later);
		Assert.DoesNotContain("ShopSpinsText", later);
		// Moving the saved time 86400000 ms (24 hours) back puts it before today's start, the
		// theory's "24 h ago" case, so the next session offers a free spin again.
		game.EditPrefs(p => p["Player.LastLuckyWheelRotation"] = (saved - 86400000L).ToString());
		Assert.Contains("ShopSpinsText \"Free spin!\"", GameRun.Steps(game.Play("tap TabShop", "wait 2", "show"))[2]);
	}

	[Fact]
	public void VideoCutShortClosesTheWheel()
	{
		GameRun game = GameRun.Started();
		string[] s = GameRun.Steps(game.Play(
			"tap TabShop", "wait 2", "tap ShopSpins", "wait 1", "tap LuckyWheelSpinButton", "wait 1",
			"tap LuckyWheelSecondTryButton", "wait 1", "key Escape", "wait 2", "show"));
		// Step 8 is the Escape key that cuts the video short.
		Assert.Contains("incentivized_result_incomplete", s[8]);
		Assert.DoesNotContain("Video_Lucky_Wheel", string.Concat(s));
		Assert.Contains("Save lucky wheel time", s[8] + s[9]);
		Assert.DoesNotContain("DialogLuckyWheel", s[10]);
		Assert.Equal(1, game.Pref("Player.SpecialLuckySpins"));
	}

	[Fact]
	public void OfflineTheShopShowsTheNoInternetPanel()
	{
		GameRun game = GameRun.Started();
		game.Online = false;
		string show = GameRun.Steps(game.Play("tap TabShop", "wait 2", "show"))[2];
		Assert.Contains("ShopNoInternetText", show);
		Assert.DoesNotContain("ShopSpinsText", show);
	}

	/// <summary>ShopWindow.CanShowLuckyWheel: one spin per calendar day (a spin before today's start
	/// leaves today's free; one since then waits for tomorrow).</summary>
	[Theory]
	[InlineData(-1, true)]          // never spun
	[InlineData(0, false)]          // just now
	[InlineData(1, false)]          // today 00:00:00
	[InlineData(2, true)]           // yesterday 23:59:58
	[InlineData(3, true)]           // 24 h ago
	public void TheWheelIsFreeOncePerDay(int when, bool free)
	{
		// A fresh ShopData on the static DataController gives each case its own saved time.
		DataController.shopData = new ShopData();
		long now = DataController.CurrentTimeMillis;
		long today = DataController.GetMillisFromDateTime(DateTime.Today);
		// The index is when + 1. For example, when = -1 picks 0, a time that counts as never spun,
		// and when = 2 picks today - 2000, two seconds before midnight, which is free.
		long[] times = { 0, now, today, today - 2000, now - 86400000L };
		DataController.shopData.lastLuckyWheelRotationTime = times[when + 1];
		Assert.Equal(free, ShopWindow.CanShowLuckyWheel());
	}
}
