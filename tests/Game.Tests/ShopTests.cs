/*
 * Checks lives, the shop, the night-theme trial and its offer, the dated special offers, reminders
 * and analytics. The tests before the "in process" marker drive a GameRun with scripted commands
 * and assert on its text output and saved prefs; the tests after it run the game inside the test
 * process through InProcessGame's Start, Frames and Tap and read DataController's static shopData
 * and PlayerData directly. Times are millisecond timestamps measured against GameRun.Now, and
 * saved times are written into prefs as strings. UnityPurchasing.ApprovePurchasesForTests is
 * shared static state: tests that set it always clear it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static InProcessGame;

/// <summary>Lives, shop, night theme, special offers, notifications, analytics.</summary>
public class ShopTests
{
	/// <summary>
	/// One day in milliseconds: 24 × 60 × 60 × 1000 = 86,400,000, the unit used for the offer start
	/// times set below.
	/// </summary>
	private const long Day = 24L * 60 * 60 * 1000;

	[Fact]
	public void LivesComeBackAndAtZeroPlayAndRetryOpenTheBuyLivesDialog()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", 12);
		// Ten lives with their timer started 40 minutes ago; the menu should show 12, and the next
		// life under five minutes away.
		game.EditPrefs(p => { p["Player.CurrentLivesCount"] = 10; p["Player.CurrentLivesStartTime"] = Ago(40); });
		string away = GameRun.Part(game.Play("wait 2", "show"), "show");
		Assert.Contains("MainLivesCount \"12\"", away);
		Assert.Contains("MainLivesTimer \"04:5", away);

		// With one life and 800 coins, six throws with no pause between them end the level,
		// leaving 0 lives for the result screen.
		game.EditPrefs(p => { p["Player.CurrentLivesCount"] = 1; p["Player.CurrentLivesStartTime"] = Ago(0); p["Player.Coins"] = 800; });
		List<string> c = IntoLevel(6, null);
		c.AddRange(new[] { "wait 4", "tap NextButton", "wait 1", "show", "tap BuyLivesCloseButton", "wait 1", "tap MenuButton", "wait 2",
			"tap ArcadePlayButton", "wait 1", "show", "tap BuyLivesInappButton", "wait 1", "tap BuyLivesCoinsButton", "wait 1", "tap ArcadePlayButton", "wait 1" });
		string o = game.Play(c.ToArray());
		List<string> shows = Shows(o);
		Assert.Contains("ResultLivesCount \"0\"", shows[0]);
		Assert.All(shows, s => Assert.Contains("Dialogs/DialogBuyLives/", s));
		Assert.DoesNotContain("ScreenGameplay/", shows[1]);
		// The in-app button is refused because purchases are not approved here; only the coins
		// button then adds lives, taking 700 coins (800 → 100) and leaving 5 lives.
		Assert.Contains("IAP: purchase of lucky.wheel.72 not paid", o);
		// Splitting on the text and subtracting one counts its occurrences: the first level start
		// and the start after buying lives make two, while the Play tap at zero lives makes none.
		Assert.Equal(2, o.Split("Analytics: screen Gameplay - Arcade").Length - 1);
		Assert.Equal(5, game.Pref("Player.CurrentLivesCount"));
		Assert.Equal(100, game.Pref("Player.Coins"));
	}

	[Fact]
	public void StorePricesShowAndUnpaidPurchasesGrantNothing()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		string o = game.Play("tap TabShop", "wait 0.5", "show", "wait 3", "tap Coins1Item", "tap Coins2Item", "tap Coins3Item",
			"tap RemoveAdsItem", "tap NightThemeItem", "wait 2", "show");
		List<string> shows = Shows(o);
		// Shown half a second after opening, before the store has prices, an item shows "-.--";
		// the second show, seconds later, has real prices.
		Assert.Contains("Coins1ItemPrice \"-.--\"", shows[0]);
		Assert.Contains("NightThemePrice \"$1.99\"", shows[1]);
		foreach (string id in new[] { "crazy.aa.coins.1", "aa.crazy.coins.2", "aa.game.coins.3", "remove_ads", "aa.night" })
		{
			Assert.Contains("IAP: purchase of " + id + " not paid", o);
		}
		Assert.Equal(0, game.Pref("Player.Coins"));
		Assert.Equal(0, game.Pref("Player.DarkThemePurchased"));
		Assert.False(game.Saved.IsAdsRemoved());
	}

	[Fact]
	public void NightThemeTrialAfterLevelSevenThenOfferBoughtThemeToggles()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", 7);
		// Seven paced throws at current level 7, after which the menu is expected to show the
		// trial popup.
		List<string> c = IntoLevel(7, "wait 0.8");
		c.AddRange(new[] { "wait 4", "tap MenuButton", "wait 3", "show", "tap DarkSwitchButton", "wait 1", "show" });
		List<string> trial = Shows(game.Play(c.ToArray()));
		Assert.Contains("TryNightThemePopupText", trial[0]);
		Assert.Contains("TryNightThemeCountdown \"0", trial[0]);
		Assert.Contains("MainTopShadowBlack", trial[1]);
		Assert.Equal(1, game.Pref("Player.TryNightThemeInProgress"));

		// The five minutes ran out while the app was away.
		game.EditPrefs(p => p["Player.TryNightThemeStartTime"] = Ago(6));
		// Six minutes back puts the start past the five-minute trial; accepting the "trial is
		// over" dialog leads to the shop's offer.
		string overRun = game.Play("wait 3", "show", "tap TwoButtonYes", "wait 3", "show", "tap DarkSwitchButton");
		List<string> over = Shows(overRun);
		Assert.Contains("trial is over", over[0]);
		// The switch has slid off the screen: a touch cannot reach it.
		Assert.Contains("'DarkSwitchButton' is not on the screen", GameRun.Part(overRun, "tap DarkSwitchButton"));
		Assert.Contains("MainTopShadowWhite", over[0]);
		Assert.Contains("ShopSpecialOffer/OfferTimer \"14:5", over[1]);
		Assert.Equal(0, game.Pref("Player.DarkThemeEnabled"));

		game.EditPrefs(p => p["Player.DarkThemePurchased"] = 1);
		game.Play("wait 3", "tap DarkSwitchButton", "wait 1");
		Assert.Equal(1, game.Pref("Player.DarkThemeEnabled"));
		string restart = GameRun.Part(game.Play("wait 3", "show"), "show");
		Assert.Contains("DarkSwitchDay", restart);
	}

	[Fact]
	public void ThreeDaysOnTheOfferShowsOnTheMenuAndInTheShop()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		// Four days after the first run; as in ShowOffer, a pause and resume come before the
		// menu's offer button is read.
		game.EditPrefs(p => p["Player.SpecialOfferInitTime"] = Ago(4 * 24 * 60));
		string o = game.Play("wait 3", "pause", "resume", "wait 1", "show", "tap SpecialOfferButton", "wait 2", "show", "tap ShopSpecialOffer", "wait 1",
			"tap TabArcade", "wait 2", "show");
		List<string> shows = Shows(o);
		Assert.Contains("SpecialOfferButton/SpecialOfferTimer \"09:5", shows[0]);
		Assert.Contains("SpecialOfferButton/SpecialOfferTimer \"09:5", shows[2]);
		Assert.Contains("ShopSpecialOffer/OfferTimer \"09:5", shows[1]);
		Assert.Contains("ShopSpecialOffer/OfferPrice \"$1.99\"", shows[1]);
		Assert.Contains("IAP: purchase of crazy.aa.offer.2 not paid", o);
		Assert.Equal(0, game.Pref("Player.SpecialOfferPurchased"));
	}

	[Fact]
	public void LeavingSchedulesRemindersWhenOnComingBackCancels()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", 12);
		game.EditPrefs(p => { p["Player.CurrentLivesCount"] = 13; p["Player.CurrentLivesStartTime"] = Ago(0); });
		string on = game.Play("wait 3", "pause", "resume");
		Assert.Contains("OneSignal: registered", on);
		// Pausing schedules all six ids listed, and resuming cancels those six; with notifications
		// off nothing is scheduled and 0 are cancelled.
		foreach (int id in new[] { 8, 7, 3, 4, 5, 6 })
		{
			Assert.Contains("Notification scheduled: id " + id + " ", GameRun.Part(on, "pause"));
		}
		Assert.Contains("Notifications cancelled: 6", GameRun.Part(on, "resume"));

		game.EditPrefs(p => p["Player.NotificationsEnabled"] = 0);
		string off = game.Play("wait 3", "pause", "resume");
		Assert.DoesNotContain("Notification scheduled", GameRun.Part(off, "pause"));
		Assert.Contains("Notifications cancelled: 0", GameRun.Part(off, "resume"));
	}

	[Fact]
	public void ScreensAndEventsReachTheAnalytics()
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", 7);
		game.EditPrefs(p => p["Player.Coins"] = 200);
		// Paced throws into a loss with 200 coins, enough for the first revive, which costs 100.
		List<string> c = IntoLevel(7, "wait 0.95");
		c.AddRange(new[] { "wait 1", "tap ReviveCoinsButton", "wait 2" });
		string revive = game.Play(c.ToArray());
		Assert.Contains("Analytics: screen Gameplay - Arcade", revive);
		Assert.Contains("Analytics: event Revive_Click / Revive Count Arcade / Level 7 / 1", revive);

		c = IntoLevel(7, "wait 0.8");
		// The free-coins item is followed by an eight-second wait before the next tap.
		c.AddRange(new[] { "wait 4", "tap MenuButton", "wait 2", "tap TabShop", "wait 2", "tap FreeCoinsItem", "wait 8", "tap Coins1Item" });
		string o = game.Play(c.ToArray());
		Assert.Contains("Analytics: event Game / Arcade / Level_7 /", o);
		Assert.Contains("Analytics: event Video_AddCoins_Shop", o);
		Assert.Contains("Analytics: event Inapp_Clicked / crazy.aa.coins.1", o);
	}

	// ---- in process: purchases a test approves, and the rules ----

	[Fact]
	public void ApprovedPurchasesGrantTheirGoodsAndAnOfferRunsOut()
	{
		StartMenu();
		try
		{
			// The first day's offer: its 24 hours run out while the shop shows it.
			ShopWindow window = ShowOffer(2);
			Assert.Equal(ShopWindow.SpecialItem.BONUS_1, window.selectedSpecialItem);
			// Moving the start a day back pushes the first offer past its 24 hours; leaving and
			// reopening the shop makes it count as passed.
			DataController.shopData.specialOfferCurrentStartTime -= Day;
			Tap("TabArcade", 1.5f);
			Tap("TabShop", 1.5f);
			Assert.Equal(1, DataController.shopData.specialOffer1Passed);
			Assert.Equal(ShopWindow.SpecialItem.FREE_SPINS, window.selectedSpecialItem);
			// Day 2 is before the next dated offer, and a passed offer is not replaced by an
			// earlier one, so nothing shows in game.
			Assert.Equal(-1, DataController.SpecialOfferToShowInGame());

			UnityPurchasing.ApprovePurchasesForTests = true;
			// The second pack is bought while the first one's coins still count up.
			Tap("Coins1Item", 0.3f);
			foreach (string item in new[] { "Coins2Item", "Coins3Item", "RemoveAdsItem", "NightThemeItem" }) Tap(item, 1.5f);
			Assert.Equal(1500 + 8500 + 25000, DataController.shopData.coins);
			Assert.True(DataController.PlayerData.IsAdsRemoved());
			Assert.Equal(1, DataController.shopData.darkThemePurchased);
			Assert.Equal(1, DataController.shopData.darkThemeEnabled);

			// An offer bought (the night theme's now comes before the third day's).
			ShowOffer(4);
			Tap("ShopSpecialOffer", 1.5f);
			// The offer adds 13000 coins on top of the 35000 from the packs, and once bought no
			// offer shows again.
			Assert.Equal(35000 + 13000, DataController.shopData.coins);
			Assert.Equal(1, DataController.shopData.specialOfferPurchased);
			Assert.Equal(-1, DataController.SpecialOfferToShowInGame());

			ScenesManager.Instance.ShowBuyLivesDialog(true);
			Frames(1);
			Tap("BuyLivesInappButton", 1.5f);
			// Buying unlimited lives stamps a start time within the last minute.
			Assert.InRange(DataController.shopData.unlimitedLivesStartTime, GameRun.Now - 60000, GameRun.Now);
		}
		finally
		{
			// Cleared even on failure, so later tests again see every purchase go unpaid.
			UnityPurchasing.ApprovePurchasesForTests = false;
		}
	}

	[Fact]
	public void NightThemeBoughtDuringTheTrialStaysOn()
	{
		StartMenu();
		ShopData shop = DataController.shopData;
		shop.tryNightThemePassed = 1;
		// The trial started five minutes less 1.5 s ago, so it ends about 1.5 s later, after the
		// purchase below.
		shop.tryNightThemeStartTime = GameRun.Now - 5 * 60000 + 1500;
		shop.darkThemeEnabled = 1;
		ScenesManager.Instance.StartNightThemeCoroutine();
		try
		{
			UnityPurchasing.ApprovePurchasesForTests = true;
			ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDnightTheme, "Shop");
		}
		finally
		{
			UnityPurchasing.ApprovePurchasesForTests = false;
		}
		Frames(0.1f);
		// Waiting two seconds of real time carries the game past the trial's end; the bought theme
		// must stay on, with no dialog.
		Thread.Sleep(2000);
		Frames(2);
		Assert.Equal(1, shop.darkThemeEnabled);
		Assert.Equal(DialogController.DialogType.None, ScreenManager.Instance.dialogController.currDialog);
	}

	[Fact]
	public void CoinsBuyLivesOnlyWhenAffordableAndUnderFifteen()
	{
		StartMenu();
		DialogBuyLives dialog = ScreenManager.Instance.dialogController.GetLivesDialog;
		// Only the first case enables the button: 11 lives blocks it even with 5000 coins, and 699
		// coins blocks it at 0 lives, one short of the 700 it costs.
		foreach ((int lives, int coins, bool on) in new[] { (10, 700, true), (11, 5000, false), (0, 699, false) })
		{
			DataController.shopData.currentLives = lives;
			DataController.shopData.coins = coins;
			dialog.ReloadButtons();
			Assert.Equal(on, dialog.coinsBtn.GetComponent<BoxCollider>().enabled);
		}
	}

	[Theory]
	[InlineData(9, -1000, true)]
	[InlineData(10, -1000, false)]
	[InlineData(12, 71, true)]
	[InlineData(12, 73, false)]
	public void UnlimitedLivesBelowLevelTenAndFor72Hours(int level, int hoursSinceBought, bool unlimited)
	{
		DataController.PlayerData = new PlayerData();
		Level(DataController.PlayerData, level);
		// A negative hour count means never bought (start time 0), so below level 10 lives are
		// unlimited anyway; at 71 hours a purchase still counts, at 73 it no longer does.
		DataController.shopData = new ShopData { unlimitedLivesStartTime = hoursSinceBought < 0 ? 0 : GameRun.Now - hoursSinceBought * 3600000L };
		Assert.Equal(unlimited, DataController.HasUnlimitedLives());
	}

	[Theory]
	[InlineData(0, -1, false, -1)]
	[InlineData(2, -1, false, 0)]
	[InlineData(4, -1, false, 1)]
	[InlineData(7, -1, false, 2)]
	[InlineData(13, -1, false, 3)]
	[InlineData(15, -1, false, -1)]
	[InlineData(4, -1, true, -1)]
	[InlineData(0, 6, false, 4)]
	[InlineData(0, 21, false, -1)]
	public void OfferFollowsDaysSinceFirstRunAndTheTrial(int daysAgo, int trialMinutesAgo, bool purchased, int offer)
	{
		// Offer 3 lasts the 24 hours from 18:00 thirteen days after the first run's day.
		if (daysAgo == 13 && DateTime.Now.Hour < 18) daysAgo = 14;
		// Unlike the rule tests, every passed flag is left at 0; a trial started 6 minutes ago
		// gives offer 4, and 21 minutes ago is past its window and gives -1.
		DataController.shopData = new ShopData
		{
			specialOfferNotificationsInitTime = GameRun.Now - daysAgo * Day,
			specialOfferPurchased = purchased ? 1 : 0,
			tryNightThemePassed = trialMinutesAgo < 0 ? 0 : 1,
			tryNightThemeStartTime = trialMinutesAgo < 0 ? 0 : GameRun.Now - trialMinutesAgo * 60000L,
		};
		Assert.Equal(offer, DataController.SpecialOfferToShowInGame());
	}

	/// <summary>From the menu into the level, then that many throws, each followed by the wait.</summary>
	private static List<string> IntoLevel(int throws, string wait)
	{
		List<string> c = new List<string> { "wait 3", "tap ArcadePlayButton", "wait 2" };
		// With a null wait the throws are sent back to back.
		for (int i = 0; i < throws; i++) c.AddRange(wait == null ? new[] { "key UpArrow" } : new[] { "key UpArrow", wait });
		return c;
	}

	/// <summary>
	/// A string, since these times are written into prefs as text.
	/// </summary>
	private static string Ago(int minutes) => (GameRun.Now - minutes * 60000L).ToString();

	private static void Level(PlayerData data, int level)
	{
		typeof(PlayerData).GetField("currentLevel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data, level);
	}

	private static List<string> Shows(string output)
	{
		List<string> shows = new List<string>();
		// Each "> done show" marker ends one show's output.
		for (int end = output.IndexOf("> done show"); end >= 0; end = output.IndexOf("> done show", end + 1))
		{
			// Searching backwards from just before the marker finds the previous command's "> done
			// " line, so the slice runs from there to the marker; for "> done wait 1" followed by
			// show output, that line starts the slice.
			int begin = output.LastIndexOf("> done ", end - 1, StringComparison.Ordinal);
			shows.Add(output.Substring(begin, end - begin));
		}
		return shows;
	}

	/// <summary>Back days after the first run: the menu's offer button opens the shop on the offer.</summary>
	private static ShopWindow ShowOffer(int daysAfterFirstRun)
	{
		// Moves the first-run time back by whole days, then leaves for Arcade and pauses and
		// resumes before tapping the offer button, which opens the shop; the shop window is
		// returned.
		DataController.shopData.specialOfferNotificationsInitTime = GameRun.Now - daysAfterFirstRun * Day;
		Tap("TabArcade", 1.5f);
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Tap("SpecialOfferButton", 1.5f);
		return ScreenManager.Instance.GetMainScreen.subScreens.GetScreenShop.GetWindow;
	}

	/// <summary>The game in this process on a fresh data folder: a first run, then a second one (the menu).</summary>
	private static void StartMenu()
	{
		// Both runs share one fresh folder, so the second loads what the first saved and opens on
		// the menu.
		string dir = Directory.CreateTempSubdirectory("shop-test-").FullName;
		for (int run = 0; run < 2; run++)
		{
			Start(dir);
			Frames(6);
		}
	}
}
