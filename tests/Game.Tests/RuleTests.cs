using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Rules of the first commit's own code that need no scene, called in process.</summary>
public class RuleTests
{
	static RuleTests()
	{
		// DataController's static fields read the data folder when it is first touched.
		Host.DataPath = Directory.CreateTempSubdirectory("game-rules-").FullName;
		DataController.SetDataPath();
		DataController.GameSettings = DataController.LoadGameSettings();
	}

	public RuleTests()
	{
		PlayerPrefs.DeleteAll();
		DataController.PlayerData = new PlayerData();
		DataController.shopData = new ShopData();
		DataController.shopData.specialOfferNotificationsGenerated = 1;
	}

	private static long MinutesAgo(double minutes) => DataController.CurrentTimeMillis - (long)(minutes * 60 * 1000);

	[Theory]
	// The dated offers: from 18:00 of days 1, 3, 6 and 13 after the first run; the last one lasts a day.
	[InlineData(0, -1, -1, false, -1)]
	[InlineData(2, -1, -1, false, 0)]
	[InlineData(4, -1, -1, false, 1)]
	[InlineData(8, -1, -1, false, 2)]
	[InlineData(13, -1, -1, false, 3)]
	[InlineData(16, -1, -1, false, -1)]
	// A passed offer is not shown again, and no earlier one takes its place.
	[InlineData(4, 1, -1, false, -1)]
	// The night-theme offer: from 5 to 20 minutes after the trial started, before any dated offer.
	[InlineData(2, -1, 10, false, 4)]
	[InlineData(2, -1, 3, false, 0)]
	[InlineData(2, -1, 21, false, 0)]
	// A trial that passed with no start time counts as just ended.
	[InlineData(0, -1, 0, false, 4)]
	// Once the offer is bought, nothing.
	[InlineData(8, -1, 10, true, -1)]
	public void SpecialOfferShownInGame(int daysSinceFirstRun, int passedOffer, int nightTrialMinutesAgo, bool purchased, int expected)
	{
		ShopData shop = DataController.shopData;
		if (daysSinceFirstRun == 13 && DateTime.Now.Hour < 18)
		{
			daysSinceFirstRun = 14;
		}
		shop.specialOfferNotificationsInitTime = DataController.GetMillisFromDateTime(DateTime.Today.AddDays(-daysSinceFirstRun).AddHours(12));
		shop.specialOffer1Passed = passedOffer == 0 ? 1 : 0;
		shop.specialOffer2Passed = passedOffer == 1 ? 1 : 0;
		shop.specialOffer3Passed = passedOffer == 2 ? 1 : 0;
		shop.specialOffer4Passed = passedOffer == 3 ? 1 : 0;
		if (nightTrialMinutesAgo >= 0)
		{
			shop.tryNightThemePassed = 1;
			shop.tryNightThemeStartTime = nightTrialMinutesAgo == 0 ? 0 : MinutesAgo(nightTrialMinutesAgo);
		}
		shop.specialOfferPurchased = purchased ? 1 : 0;

		Assert.Equal(expected, DataController.SpecialOfferToShowInGame());
		if (nightTrialMinutesAgo == 0)
		{
			Assert.NotEqual("0", PlayerPrefs.GetString(Keys.KEY_TRY_NIGHT_THEME_START_TIME, "0"));
		}
	}

	[Fact]
	public void BonusTrackAdvancesToItsSizeAndStopsThere()
	{
		PlayerData player = DataController.PlayerData;
		int size = player.GetBonusLevelSize(0);
		for (int level = 1; level < size; level++)
		{
			Assert.True(player.IncreaseBonusLevel(0));
		}
		Assert.Equal(size, player.GetBonusLevel(0));
		Assert.False(player.IncreaseBonusLevel(0));
		Assert.Equal(size, player.GetBonusLevel(0));
	}

	[Theory]
	// Saves of format 18 and older get a fresh bonus track; later ones keep it.
	[InlineData(18, 1)]
	[InlineData(19, 4)]
	[InlineData(20, 4)]
	public void PlayerSavedAndLoadedThroughDataController(int savedVersion, int expectedBonusLevel)
	{
		PlayerData player = DataController.PlayerData;
		player.IncreaseLevel();
		player.IncreaseLevel();
		player.IncreaseBonusLevel(0);
		player.IncreaseBonusLevel(0);
		player.IncreaseBonusLevel(0);
		player.ToggleSounds();
		player.SetTopScore(37);
		ShopData shop = DataController.shopData;
		shop.coins = 1234;
		shop.currentLives = 7;
		shop.currentLivesStartTime = 987654321L;
		shop.normalPinsUnlockState[3] = 1;
		shop.specialPinsUnlockState[24] = 2;
		DataController.SavePlayer();
		PlayerPrefs.SetInt(Keys.KEY_SAVEVERSION, savedVersion);

		DataController.PlayerData = null;
		DataController.shopData = null;
		DataController.LoadPlayer();

		player = DataController.PlayerData;
		Assert.Equal(3, player.GetCurrentLevel());
		Assert.Equal(expectedBonusLevel, player.GetBonusLevel(0));
		Assert.False(player.IsSounds());
		Assert.Equal(37, player.GetTopScore());
		shop = DataController.shopData;
		Assert.Equal(1234, shop.coins);
		Assert.Equal(7, shop.currentLives);
		Assert.Equal(987654321L, shop.currentLivesStartTime);
		Assert.Equal(1, shop.normalPinsUnlockState[3]);
		Assert.Equal(2, shop.specialPinsUnlockState[24]);
		Assert.Equal(DataController.GameSettings.versionCode, PlayerPrefs.GetInt(Keys.KEY_SAVEVERSION, 0));
	}

	[Theory]
	[InlineData(1, 1, 1, "1-1")]
	[InlineData(60, 1, 60, "1-60")]
	[InlineData(61, 2, 1, "2-1")]
	[InlineData(120, 2, 60, "2-60")]
	[InlineData(121, 3, 1, "3-1")]
	[InlineData(300, 5, 60, "5-60")]
	[InlineData(301, 6, 1, "6-1")]
	[InlineData(360, 6, 60, "6-60")]
	public void LevelsAreNumberedInEpisodesOfSixty(int level, int episode, int number, string formatted)
	{
		Assert.Equal(episode, LevelHelper.GetLevelEpisode(level));
		Assert.Equal(number, LevelHelper.GetNumberInEpisode(level));
		Assert.Equal(formatted, LevelHelper.GetFormattedLevel(level));
	}

	[Theory]
	// Levels and flags count those won (current - 1); the others their own counters.
	[InlineData(0, 9, 10, 0)]
	[InlineData(6, 5, 5, 2)]
	[InlineData(8, 24, 25, 0)]
	[InlineData(1, 100, 100, 1)]
	[InlineData(4, 499, 500, 0)]
	public void SpecialPinProgress(int pin, int progress, int target, int stateAfter)
	{
		PlayerData player = DataController.PlayerData;
		typeof(PlayerData).GetField("currentLevel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, 10);
		typeof(PlayerData).GetField("bonusLevelProgress", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, new List<int> { 6 });
		player.SetTopScore(24);
		ShopData shop = DataController.shopData;
		shop.special_pins_throw = 100;
		shop.special_coins_collected = 499;
		// A reached pin not yet seen (1) stays so, one already seen (2) too; neither pops up again.
		shop.specialPinsUnlockState[1] = 1;
		shop.specialPinsUnlockState[6] = 2;

		string text;
		int[] result = DataController.GetProgressSpecialUnlock(pin, out text);

		Assert.Equal(new[] { progress, target }, result);
		Assert.Contains(target.ToString(), text);
		Assert.Equal(stateAfter, shop.specialPinsUnlockState[pin]);
	}
}
