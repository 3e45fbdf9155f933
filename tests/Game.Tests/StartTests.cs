using Xunit;

/// <summary>Start, progress kept between runs, the menu: the built player, as a person plays it.</summary>
public class StartTests
{
	private static readonly string[] WinLevelOne =
	{
		"wait 2", "tap DialogTutorialOkButton", "wait 1",
		"key UpArrow", "wait 0.5", "key UpArrow", "wait 0.5", "key UpArrow", "wait 0.5", "key UpArrow", "wait 3",
	};

	[Fact]
	public void FirstSessionPlaysLevelOneLaterOnesOpenTheArcadeMenuThenStartTheSdks()
	{
		GameRun game = new GameRun();
		string first = game.Play("wait 5", "show");
		Assert.Contains("Analytics: screen Gameplay - Arcade", first);
		Assert.Contains("GameLevelText \"1-1\"", GameRun.Part(first, "show"));
		// The delayed start waits while a level is played.
		Assert.DoesNotContain("Heyzap: started", first);

		string second = game.Play("wait 1", "show", "wait 4");
		Assert.DoesNotContain("Gameplay - Arcade", second);
		string menu = GameRun.Part(second, "show");
		Assert.Contains("TabArcade/TabArcadeLabel \"ARCADE\"", menu);
		Assert.DoesNotContain("Heyzap: started", second.Substring(0, second.IndexOf("> done wait 1")));
		string sdks = GameRun.Part(second, "wait 4");
		int ads = sdks.IndexOf("Heyzap: started"), store = sdks.IndexOf("IAP: store initialized"),
			flyer = sdks.IndexOf("AppsFlyer: init"), fb = sdks.IndexOf("Facebook: app activated");
		Assert.True(ads >= 0 && ads < store && store < flyer && flyer < fb, sdks);
		Assert.Equal("1.0", (string)game.Prefs["SaveVersion"]);
	}

	[Fact]
	public void CoinsLevelLivesAndSettingsAreKeptAndAnOlderSaveIsUpgraded()
	{
		GameRun game = new GameRun();
		string first = game.Play(GameRun.Join(WinLevelOne, "tap MenuButton", "wait 2", "tap SettingsButton", "wait 1",
			"tap SettingsSoundsButton", "tap SettingsNotificationsButton", "tap SettingsCloseButton", "wait 1"));
		Assert.Contains("Session_1", first);
		Assert.Equal(2, game.Saved.GetCurrentLevel());
		Assert.Equal(15, game.Pref("Player.Coins"));
		Assert.Equal(20, game.Pref("keverzin"));

		string second = game.Play("wait 1", "show", "tap SettingsButton", "wait 1", "show");
		Assert.Contains("Session_2", second);
		string menu = GameRun.Part(second, "show");
		Assert.Contains("MainCoinsText \"15\"", menu);
		Assert.Contains("ArcadeProgressText \"2/60\"", menu);
		string settings = ShowAfter(second, "tap SettingsButton");
		Assert.Contains("SettingsSoundsOff [icons/off]", settings);
		Assert.Contains("SettingsNotificationsOff [icons/off]", settings);

		// As a run of an older version would have left it: level 12, flag 5, 3 lives, save format 18.
		game.SetSaved("currentLevel", 12);
		game.SetSaved("bonusLevelProgress", new System.Collections.Generic.List<int> { 5 });
		game.EditPrefs(p =>
		{
			p["keverzin"] = 18;
			p["Player.CurrentLivesCount"] = 3;
			p["Player.CurrentLivesStartTime"] = GameRun.Now.ToString();
		});
		string third = game.Play("wait 1", "show", "tap TabBonus", "wait 1", "show");
		Assert.Contains("Session_3", third);
		Assert.Contains("ArcadeProgressText \"12/60\"", GameRun.Part(third, "show"));
		Assert.Contains("MainLivesCount \"3\"", GameRun.Part(third, "show"));
		Assert.Contains("BonusProgress \"1/70\"", ShowAfter(third, "tap TabBonus"));
		Assert.Equal(20, game.Pref("keverzin"));
		Assert.Equal(1, game.Saved.GetBonusLevel(0));
		Assert.Equal(12, game.Saved.GetCurrentLevel());
	}

	[Fact]
	public void SectionsByTabAndSwipeTheirWindowsOpenAndCloseAndBackOnAClosedOneQuits()
	{
		GameRun game = new GameRun();
		game.Play();
		game.SetSaved("currentLevel", 17);
		game.SetSaved("endlessUnlocked", true);
		game.SetSaved("endlessTopScore", 42);

		string output = game.Play(
			"wait 1", "tap ArcadeWindowButton", "wait 1", "show", "press 700 1440", "move 300 1440", "release", "wait 1", "show",
			"key Escape", "wait 1", "show",
			"tap TabBonus", "wait 0.5", "tap BonusWindowButton", "wait 1", "show", "tap Flag16",
			"press 540 500", "move 540 900", "move 540 1500", "release", "wait 0.5", "show", "tap Flag16", "wait 1", "show",
			"tap DialogTutorialOkButton", "wait 1", "press 540 500", "move 540 1500", "release", "press 540 500", "move 540 1500", "release",
			"press 540 500", "move 540 1500", "release", "tap Flag60", "wait 1", "tap DialogTutorialOkButton", "wait 1", "tap BonusWindowButton", "wait 1",
			"press 100 1000", "move 500 1000", "move 900 1000", "release", "wait 0.5", "show",
			// A finger's tap starts with a press, which ends the swipe; the player's tap sends only the click.
			"press 540 960", "release", "tap EndlessWindowButton", "wait 1", "show", "tap TabShop", "wait 1", "show", "tap TabPins", "wait 1", "show",
			// A drag mostly up with some drift to the right does not page Pins.
			"press 540 1700", "move 800 1000", "release", "press 900 1000", "move 100 1000", "release", "wait 0.5", "show",
			"tap TabPins", "wait 1", "tap TabArcade", "wait 2", "show", "key Escape", "wait 0.1");
		string arcade = ShowAfter(output, "tap ArcadeWindowButton");
		Assert.Contains("WheelPanel/WheelItem0/Number \"1\"", arcade);
		Assert.Contains("LevelPageAContent/Level17/Bg [level_buttons/2]", arcade);
		// A drag to the left on the episode wheel turns it to stage 2, whose levels are locked.
		string wheel = ShowAfter(output, "release");
		Assert.Contains("LevelPageBContent/Level1/Lock [lock]", wheel);
		Assert.Contains("Arcade/ArcadeWindow/ArcadeOpened", wheel);
		Assert.Contains("ArcadeClosed/ArcadeProgressText \"17/60\"", ShowAfter(output, "key Escape"));
		string flags = ShowAfter(output, "tap BonusWindowButton");
		Assert.Contains("FlagsPageContent/Flag1/Number \"SVK\"", flags);
		Assert.DoesNotContain("Flag16/", flags);
		// Flag 16 is below the page until a drag up scrolls it in; then it answers as a locked flag.
		Assert.Contains("'Flag16' is not on the screen", GameRun.Part(output, "tap Flag16"));
		Assert.Contains("FlagsPageContent/Flag16/Lock [lock]", ShowAfter(output, "move 540 1500"));
		Assert.Contains("DialogTutorialMessage \"Unlocks at level 1-31\"", ShowAfter(output.Substring(output.LastIndexOf("> done tap Flag16")), "tap Flag16"));
		// The last group's flags unlock at level 81, as its hint says.
		Assert.Contains("Level locked Unlocks at level 2-21", GameRun.Part(output, "tap Flag60"));
		// A swipe to the right from Bonus reaches Endless; its summary shows the top score.
		Assert.Contains("EndlessClosed/EndlessBigText \"42\"", ShowAfter(output, "move 900 1000"));
		Assert.Contains("EndlessOpened/EndlessTopScore \"42\"", ShowAfter(output, "tap EndlessWindowButton"));
		Assert.Contains("ShopContent/Coins1Item", ShowAfter(output, "tap TabShop"));
		string pins = ShowAfter(output, "tap TabPins");
		Assert.Contains("PinsGrid/Pin0/PinSprite [pins/0]", pins);
		// A swipe to the left from Pins reaches Shop.
		Assert.Contains("ShopContent/Coins1Item", ShowAfter(output, "move 100 1000"));
		// Leaving Pins closes its window, which brings the menu's settings button back.
		Assert.Contains("SettingsButton/SettingsIcon", ShowAfter(output, "tap TabArcade"));
		// Back on the closed Arcade section quits: nothing after it runs.
		Assert.DoesNotContain("> done wait 0.1", output);
	}

	/// <summary>The output of the first show after the (first) command.</summary>
	private static string ShowAfter(string output, string command)
	{
		int begin = output.IndexOf("> done " + command + "\n");
		int end = output.IndexOf("> done show", begin + 1);
		Assert.True(begin >= 0 && end > begin, "no show after " + command);
		return output.Substring(begin, end - begin);
	}
}
