/*
 * Keeps the game's shared state in static fields and moves it between Resources assets, binary
 * files and PlayerPrefs. Levels, colors, tutorials and settings come from Resources. PlayerData
 * and AnalyticsData are BinaryFormatter files under dataPath, while shopData is copied into
 * PlayerPrefs key by key. SetDataPath must run first, and GameSettings must be assigned before
 * LoadPlayer, which reads its versionCode. All timestamps are milliseconds from CurrentTimeMillis,
 * and the lives, lucky wheel and special offer schedules are worked out from them. Special-pin
 * counters feed the unlock checks, which update shopData.specialPinsUnlockState and start the
 * unlock animation.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using SmartLocalization;
using UnityEngine.SceneManagement;


public static class DataController
{
    //player data (saved data (level, coins))
    public static PlayerData PlayerData;

    //temporary data for in game logic
    public static ShopData shopData;

    //game data (for ga events)
    public static AnalyticsData AnalyticsData;

    //tutorial data for showing hints/animation/assets
    public static Tutorial Tutorials;

    //data for game in-logic (pins, balls, lives, coins, gravity )
    public static InlGameSettings GameSettings;

    //static game colors
    public static ColorsController GameColors;


    /// <summary>
    /// The int values (LEVEL = 0, then 1 to 9 in order) are read from the first entry of each
    /// ShopData.specialPinsUnlockType row, so reordering or inserting members changes which
    /// condition each pin uses.
    /// </summary>
    public enum SpecialUnlockTypes
    {
        LEVEL = 0,
        THROW_PIN,
        FAIL_COUNT,
        LUCKY_SPIN,
        COINS_COLLECT,
        REVIVE_COUNT,

        LEVEL_FLAGS,
        FAIL_FIRST,
        ENDLESS_SCORE,
        FAIL_LAST,
    }

    /// <summary>
    /// A levelNumber of -1 selects the endless level; any other number is loaded by name.
    /// </summary>
    public static Level Load(int levelNumber, string bonusPath = "")
    {
        if (levelNumber == -1)
        {
            return LoadEndless();
        }

        // bonusPath is joined as given, so it must carry its own trailing slash: Load(5, "bonus/")
        // loads "Levels/bonus/level_5".
        return Resources.Load<Level>("Levels/" + bonusPath + "level_" + levelNumber);
    }

    public static Level LoadEndless()
    {
        return Resources.Load<Level>("Levels/level_endless");
    }

    public static void LoadColors()
    {
        // The colors array of the game_colors asset is wrapped in a new ColorsController,
        // replacing any earlier GameColors.
        GameColors = new ColorsController(Resources.Load<GameColor>("game_colors").colors);
    }

    public static Tutorial LoadTutorials()
    {
        return Resources.Load<Tutorial>("tutorial");
    }

    public static InlGameSettings LoadGameSettings()
    {
        return Resources.Load<InlGameSettings>("inlogic");
    }

    /// <summary>
    /// Loads level_1, level_2 and so on until one is missing, so a gap stops the count. With
    /// level_1 to level_30 present, the loop stops at 31 and returns 30. Each probe is a full
    /// Resources.Load.
    /// </summary>
    public static int GetLevelCount()
    {
        int count = 1;
        while (Load(count, string.Empty) != null) { count++; }
        return count - 1;
    }

    /// <summary>
    /// Stays empty until SetDataPath runs, and every save file path is built by appending to it.
    /// </summary>
    private static string dataPath = string.Empty;
    private static string tempLevelPath = Application.persistentDataPath + "/temp";

    private static System.IO.FileStream tempLevelFile;

    private static Level openLevel;

    private static WWW loader;

    private static bool saveAnalyticsInProgress = false;

    /// <summary>
    /// Tries two candidate folders and keeps the first that already holds player.gd. If neither
    /// does, dataPath keeps the last candidate the helper returned.
    /// </summary>
    public static void SetDataPath()
    {
        string path = IOHelper.GetPersistentDataPath("data", "data", Application.identifier, "files");
        if (path != null)
        {
            dataPath = path;
            if (System.IO.File.Exists(dataPath + "/player.gd"))
            {
                return;
            }
        }

        // This is the second candidate; it overwrites the first path whenever the helper returns
        // one here.
        path = IOHelper.GetPersistentDataPath("storage", "emulated", "0", "Android", "data", Application.identifier, "files");
        if (path != null)
        {
            dataPath = path;
            if (System.IO.File.Exists(dataPath + "/player.gd"))
            {
                return;
            }
        }

        // Application.persistentDataPath is used only when both helper calls returned null.
        if (dataPath == string.Empty)
        {
            dataPath = Application.persistentDataPath;
        }
    }

    /// <summary>
    /// Requires SetDataPath to have run and GameSettings to be set. An existing save is
    /// deserialized, upgraded if older than versionCode, and shopData is rebuilt from PlayerPrefs.
    /// With no save file, fresh objects are created and written at once.
    /// </summary>
    public static void LoadPlayer()
    {
        if (File.Exists(dataPath + "/player.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(dataPath + "/player.gd", FileMode.Open);
            PlayerData = (PlayerData)bf.Deserialize(file);
            file.Close();

            // The stored save version is passed to Upgrade before it is overwritten, so PlayerData
            // can migrate from the exact older version. A missing key counts as 0.
            if (PlayerPrefs.GetInt(Keys.KEY_SAVEVERSION, 0) < GameSettings.versionCode)
            {
                PlayerData.Upgrade(PlayerPrefs.GetInt(Keys.KEY_SAVEVERSION, 0));
                PlayerPrefs.SetInt(Keys.KEY_SAVEVERSION, GameSettings.versionCode);
            }

            shopData = new ShopData();
            shopData.coins = PlayerPrefs.GetInt(Keys.KEY_COINS_VALUE, 0);
            shopData.darkThemeEnabled = PlayerPrefs.GetInt(Keys.KEY_DARK_THEME_ENABLED, 0);
            shopData.darkThemePurchased = PlayerPrefs.GetInt(Keys.KEY_DARK_THEME_PURCHASED, 0);
            // PlayerPrefs holds no long type, so timestamps are kept as decimal strings and parsed
            // back; SavePlayer writes them with the same keys.
            shopData.lastLuckyWheelNotificationTime = long.Parse(PlayerPrefs.GetString(Keys.KEY_SHOP_LAST_LUCKY_WHEEL_NOTIFICATION_TIME, "0"));
            shopData.lastLuckyWheelRotationTime = long.Parse(PlayerPrefs.GetString(Keys.KEY_SHOP_LAST_LUCKY_WHEEL_ROTATION_TIME, "0"));
            shopData.specialOfferNotificationsGenerated = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_OFFER_NOTIFICATIONS_GENERATED, 0);
            shopData.specialOfferNotificationsInitTime = long.Parse(PlayerPrefs.GetString(Keys.KEY_SPECIAL_OFFER_INIT_TIME, "0"));
            shopData.specialOffer1Passed = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_OFFER_1_PASSED, 0);
            shopData.specialOffer2Passed = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_OFFER_2_PASSED, 0);
            shopData.specialOffer3Passed = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_OFFER_3_PASSED, 0);
            shopData.specialOffer4Passed = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_OFFER_4_PASSED, 0);
            shopData.specialOfferNightPassed = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_OFFER_NIGHT_PASSED, 0);
            shopData.specialOfferPurchased = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_OFFER_PURCHASED, 0);
            shopData.specialOfferCurrentStartTime = long.Parse(PlayerPrefs.GetString(Keys.KEY_SPECIAL_OFFER_CURRENT_START_TIME, "0"));
            // Notifications default to enabled (1) when the key has never been written, unlike the
            // other flags, which default to 0.
            shopData.notificationsEnabled = PlayerPrefs.GetInt(Keys.KEY_NOFITICATIONS_ENABLED, 1);
            shopData.tryNightThemePassed = PlayerPrefs.GetInt(Keys.KEY_TRY_NIGHT_THEME_PASSED, 0);
            shopData.tryNightThemeStartTime = long.Parse(PlayerPrefs.GetString(Keys.KEY_TRY_NIGHT_THEME_START_TIME, "0"));
            shopData.tryNightThemeInProgress = PlayerPrefs.GetInt(Keys.KEY_TRY_NIGHT_THEME_IN_PROGRESS, 0);
            shopData.currentLives = PlayerPrefs.GetInt(Keys.KEY_LIVES_COUNT, 0);
            shopData.currentLivesStartTime = long.Parse(PlayerPrefs.GetString(Keys.KEY_LIVES_START_TIME, "0"));
            shopData.unlimitedLivesStartTime = long.Parse(PlayerPrefs.GetString(Keys.KEY_UNLIMITED_LIVES_START_TIME, "0"));
            shopData.selectedPinID = PlayerPrefs.GetInt(Keys.KEY_SELECTED_PIN_ID, 0);
            // When no unlock state is stored, the default arrays are turned into "|"-joined
            // strings and parsed back, giving a copy of the defaults.
            shopData.normalPinsUnlockState = StringToIntArray(PlayerPrefs.GetString(Keys.KEY_NORMAL_PINS_UNLOCK_STATE, IntArrayToString(ShopData.normalPinsUnlockDefaultState)));
            shopData.specialPinsUnlockState = StringToIntArray(PlayerPrefs.GetString(Keys.KEY_SPECIAL_PINS_UNLOCK_STATE, IntArrayToString(ShopData.specialPinsUnlockDefaultState)));
            shopData.special_pins_throw = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_PINS_THROW, 0);
            shopData.special_fail_count = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_FAIL_COUNT, 0);
            shopData.special_lucky_wheel_spins = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_LUCKY_SPINS, 0);
            shopData.special_coins_collected = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_COINS_COLLECTED, 0);
            shopData.special_revive_count = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_REVIVE_COUNT, 0);
            shopData.special_fail_first_ball_count = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_FAIL_FIRST_BALL_COUNT, 0);
            shopData.special_fail_last_ball_count = PlayerPrefs.GetInt(Keys.KEY_SPECIAL_FAIL_LAST_BALL_COUNT, 0);
        }
        else
        {
            // A first run stamps the current save version, so a later LoadPlayer skips Upgrade
            // until versionCode grows.
            PlayerData = new PlayerData();
            PlayerPrefs.SetInt(Keys.KEY_SAVEVERSION, GameSettings.versionCode);

            shopData = new ShopData();
            SavePlayer();
        }

        // Runs on both branches, so the offer notifications are scheduled only once. The flag and
        // init time are saved at once, and GetOfferDatesInMillis counts from that init time.
        if (shopData.specialOfferNotificationsGenerated == 0)
        {
            shopData.specialOfferNotificationsGenerated = 1;
            shopData.specialOfferNotificationsInitTime = CurrentTimeMillis;
            ScenesManager.ScheduleSpecialOfferNotifications();
            SavePlayer();
        }

        // The language stored in PlayerData is applied after loading, on both the existing-save
        // and new-save paths.
        LanguageManager.Instance.ChangeLanguage(PlayerData.GetLanguage());
    }

    /// <summary>
    /// Play counts are stored one key per level, for example "Player.Bonus.Count.5", and default to
    /// 0.
    /// </summary>
    public static int GetBonusPlayCountData(int level)
    {
        return PlayerPrefs.GetInt("Player.Bonus.Count." + level, 0);
    }

    public static void SetBonusPlayCountData(int level, int count)
    {
        PlayerPrefs.SetInt("Player.Bonus.Count." + level, count);
    }

    public static int GetArcadePlayCountData(int level)
    {
        return PlayerPrefs.GetInt("Player.Arcade.Count." + level, 0);
    }

    public static void SetArcadePlayCountData(int level, int count)
    {
        PlayerPrefs.SetInt("Player.Arcade.Count." + level, count);
    }

    /// <summary>
    /// Writes PlayerData to player.gd and copies every shopData field into PlayerPrefs. Any field
    /// added to LoadPlayer must be written here with the same key, or it will reset on the next
    /// load.
    /// </summary>
    public static void SavePlayer()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(dataPath + "/player.gd");

        long size = 0;
        // This second serialization goes only to memory to log the save size; the file is written
        // separately below.
        using (System.IO.Stream s = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(s, PlayerData);
            size = s.Length;
            Debug.Log("Save size: " + (size / 1024f) + "KB");
        }

        bf.Serialize(file, PlayerData);
        file.Close();

        // shopData must be non-null here, so LoadPlayer creates it before its own SavePlayer
        // calls.
        PlayerPrefs.SetInt(Keys.KEY_COINS_VALUE, shopData.coins);
        PlayerPrefs.SetInt(Keys.KEY_DARK_THEME_ENABLED, shopData.darkThemeEnabled);
        PlayerPrefs.SetInt(Keys.KEY_DARK_THEME_PURCHASED, shopData.darkThemePurchased);
        // Longs are written with + "" so that long.Parse in LoadPlayer can read them back.
        PlayerPrefs.SetString(Keys.KEY_SHOP_LAST_LUCKY_WHEEL_NOTIFICATION_TIME, shopData.lastLuckyWheelNotificationTime + "");
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_OFFER_NOTIFICATIONS_GENERATED, shopData.specialOfferNotificationsGenerated);
        PlayerPrefs.SetString(Keys.KEY_SPECIAL_OFFER_INIT_TIME, shopData.specialOfferNotificationsInitTime + "");
        PlayerPrefs.SetString(Keys.KEY_SHOP_LAST_LUCKY_WHEEL_ROTATION_TIME, shopData.lastLuckyWheelRotationTime + "");
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_OFFER_1_PASSED, shopData.specialOffer1Passed);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_OFFER_2_PASSED, shopData.specialOffer2Passed);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_OFFER_3_PASSED, shopData.specialOffer3Passed);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_OFFER_4_PASSED, shopData.specialOffer4Passed);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_OFFER_NIGHT_PASSED, shopData.specialOfferNightPassed);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_OFFER_PURCHASED, shopData.specialOfferPurchased);
        PlayerPrefs.SetString(Keys.KEY_SPECIAL_OFFER_CURRENT_START_TIME, shopData.specialOfferCurrentStartTime + "");
        PlayerPrefs.SetInt(Keys.KEY_NOFITICATIONS_ENABLED, shopData.notificationsEnabled);
        PlayerPrefs.SetInt(Keys.KEY_TRY_NIGHT_THEME_PASSED, shopData.tryNightThemePassed);
        PlayerPrefs.SetString(Keys.KEY_TRY_NIGHT_THEME_START_TIME, shopData.tryNightThemeStartTime + "");
        PlayerPrefs.SetInt(Keys.KEY_TRY_NIGHT_THEME_IN_PROGRESS, shopData.tryNightThemeInProgress);
        PlayerPrefs.SetInt(Keys.KEY_LIVES_COUNT, shopData.currentLives);
        PlayerPrefs.SetString(Keys.KEY_LIVES_START_TIME, shopData.currentLivesStartTime + "");
        PlayerPrefs.SetString(Keys.KEY_UNLIMITED_LIVES_START_TIME, shopData.unlimitedLivesStartTime + "");
        PlayerPrefs.SetInt(Keys.KEY_SELECTED_PIN_ID, shopData.selectedPinID);
        PlayerPrefs.SetString(Keys.KEY_NORMAL_PINS_UNLOCK_STATE, IntArrayToString(shopData.normalPinsUnlockState));
        PlayerPrefs.SetString(Keys.KEY_SPECIAL_PINS_UNLOCK_STATE, IntArrayToString(shopData.specialPinsUnlockState));
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_PINS_THROW, shopData.special_pins_throw);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_FAIL_COUNT, shopData.special_fail_count);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_LUCKY_SPINS, shopData.special_lucky_wheel_spins);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_COINS_COLLECTED, shopData.special_coins_collected);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_REVIVE_COUNT, shopData.special_revive_count);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_FAIL_FIRST_BALL_COUNT, shopData.special_fail_first_ball_count);
        PlayerPrefs.SetInt(Keys.KEY_SPECIAL_FAIL_LAST_BALL_COUNT, shopData.special_fail_last_ball_count);
    }

    /// <summary>
    /// Only PlayerData is serialized; shop state in PlayerPrefs is not part of this array.
    /// </summary>
    public static byte[] GetSaveDataArray()
    {
        BinaryFormatter bf = new BinaryFormatter();

        using (MemoryStream ms = new MemoryStream())
        {
            bf.Serialize(ms, PlayerData);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Replaces PlayerData with the deserialized bytes and persists it right away. shopData keeps
    /// its in-memory values and is rewritten as is.
    /// </summary>
    public static void SetSaveDataFromArray(byte[] data)
    {
        MemoryStream ms = new MemoryStream();
        BinaryFormatter bf = new BinaryFormatter();
        ms.Write(data, 0, data.Length);
        ms.Seek(0, SeekOrigin.Begin);
        DataController.PlayerData = (PlayerData)bf.Deserialize(ms);

        SavePlayer();
    }

    /// <summary>
    /// A missing file or one that fails to deserialize with SerializationException leaves a fresh
    /// AnalyticsData; other exceptions propagate.
    /// </summary>
    public static void LoadAnalytics()
    {
        if (File.Exists(dataPath + "/a.gd"))
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using FileStream file = File.Open(dataPath + "/a.gd", FileMode.Open);
                AnalyticsData = (AnalyticsData)bf.Deserialize(file);
                file.Close();
            }
            catch(System.Runtime.Serialization.SerializationException)
            {
                AnalyticsData = new AnalyticsData();
            }
        }
        else
        {
            AnalyticsData = new AnalyticsData();
        }
    }

    public static void SaveAnalytics()
    {
        // A call made while a save is running returns without writing; the flag is cleared only
        // after the file is closed.
        if (saveAnalyticsInProgress) return;
        saveAnalyticsInProgress = true;

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(dataPath + "/a.gd");

        bf.Serialize(file, AnalyticsData);
        file.Close();
        saveAnalyticsInProgress = false;
    }

	/// <summary>
	/// Removes player.gd and every PlayerPrefs key, including shop data, the save version and
	/// per-level play counts. a.gd and the in-memory static objects are left as they are.
	/// </summary>
	public static void DeletePlayer()
	{
	    if (File.Exists(dataPath + "/player.gd"))
	    {
	        File.Delete(dataPath + "/player.gd");
	    }

	    PlayerPrefs.DeleteAll();
	}


    public static int GetCurrentLives()
    {
        return shopData.currentLives;
    }

    /// <summary>
    /// The result is MAX_LIVES_COUNT minus currentLives; for example, with a maximum of 5 and 2
    /// current lives it returns 3.
    /// </summary>
    public static int GetMissingLives()
    {
        Debug.Log("Missing Lives: " + (GameConfig.MAX_LIVES_COUNT - shopData.currentLives));
        return GameConfig.MAX_LIVES_COUNT - shopData.currentLives;
    }

    /// <summary>
    /// Converts the elapsed milliseconds to fractional days: a difference of 172800000 ms gives
    /// 2.0.
    /// </summary>
    public static float getDaysFrom(long startTime)
    {
        return (DataController.CurrentTimeMillis - startTime) / 1000f / 60f / 60f / 24f;
    }

    public static float getMinutesFrom(long startTime)
    {
        return (DataController.CurrentTimeMillis - startTime) / 1000f / 60f;
    }

    /// <summary>
    /// Whole hours since the DateTime base, found by integer division, so any partial hour is
    /// dropped.
    /// </summary>
    public static long getCurrentHours()
    {
        return DataController.CurrentTimeMillis / 1000 / 60 / 60;
    }

    /// <summary>
    /// Built from DateTime.Now ticks (10000 per millisecond), so it is local time counted from
    /// 0001-01-01, not the Unix epoch. Every stored timestamp uses this same base.
    /// </summary>
    public static long CurrentTimeMillis
    {
        get
        {
            return System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
        }
    }

    /// <summary>
    /// Returns {seconds, minutes, hours}, with hours not wrapped at 24. For 3723000 ms: 3723 s mod
    /// 60 is 3, 62 min mod 60 is 2, and 1 h, giving [3, 2, 1].
    /// </summary>
    public static int[] SplitTime(long timeInMillis)
    {
        int[] splittedTime = new int[3];

        int seconds = (int)(timeInMillis / 1000) % 60;
        int minutes = (int)((timeInMillis / (1000 * 60) % 60));
        int hours = (int)(timeInMillis / (1000 * 60 * 60));

        splittedTime[0] = seconds;
        splittedTime[1] = minutes;
        splittedTime[2] = hours;

        return splittedTime;
    }

    public static bool HasUnlimitedLives()
    {
        // True within 259200000 ms (72 hours) after unlimitedLivesStartTime, or while the player
        // is below level 10. A start time of 0 puts the window far in the past.
        return (shopData.unlimitedLivesStartTime + 259200000 > CurrentTimeMillis) || HasUnlimitedLives_FirstLevels();
    }

    public static bool HasUnlimitedLives_FirstLevels()
    {
        return (PlayerData.GetCurrentLevel() < 10);
    }

    /// <summary>
    /// A 0 timestamp is treated as unset and replaced by the current time; otherwise this reverses
    /// GetMillisFromDateTime.
    /// </summary>
    public static System.DateTime GetDateTimeFromMillis(long timeInMillis)
    {
        if(timeInMillis == 0)
        {
            return DateTime.Now;
        }
        else
        {
            return new System.DateTime(timeInMillis * TimeSpan.TicksPerMillisecond, DateTimeKind.Local);
        }
    }

    public static long GetMillisFromDateTime(System.DateTime dateTime)
    {
        return dateTime.Ticks / TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// The next wheel time is 13:00 on the day after the last rotation. A rotation at 20:15 on one
    /// day gives 13:00 the next day; with no rotation stored, it is 13:00 tomorrow.
    /// </summary>
    public static long GetWheelDateInMillis()
    {
        System.DateTime lastRotationDateTime = GetDateTimeFromMillis(shopData.lastLuckyWheelRotationTime);

        // Only the date of the last rotation is kept; its time of day is replaced by 13:00:00.
        System.DateTime nextRotationTime = new DateTime(lastRotationDateTime.Year, lastRotationDateTime.Month, lastRotationDateTime.Day, 13, 0, 0);
        System.TimeSpan offset = new System.TimeSpan(1, 0, 0, 0);

        nextRotationTime += offset;

        Debug.Log(nextRotationTime.ToShortTimeString() + " " + nextRotationTime.ToShortDateString());

        return GetMillisFromDateTime(nextRotationTime);
    }

    /// <summary>
    /// Four offer start times at 18:00, 1, 3, 6 and 13 days after the date of
    /// specialOfferNotificationsInitTime, whatever the time of day it was set. With init on day D
    /// they fall on D+1, D+3, D+6 and D+13.
    /// </summary>
    public static long[] GetOfferDatesInMillis()
    {
        long[] offerDates = new long[4];

        System.DateTime initDate = GetDateTimeFromMillis( shopData.specialOfferNotificationsInitTime);
        System.DateTime date1 = new System.DateTime(initDate.Year, initDate.Month, initDate.Day,18,0,0);
        System.DateTime date2 = new System.DateTime(initDate.Year, initDate.Month, initDate.Day, 18, 0, 0);
        System.DateTime date3 = new System.DateTime(initDate.Year, initDate.Month, initDate.Day, 18, 0, 0);
        System.DateTime date4 = new System.DateTime(initDate.Year, initDate.Month, initDate.Day, 18, 0, 0);

        System.TimeSpan offset1 = new System.TimeSpan(1, 0, 0, 0);
        System.TimeSpan offset2 = new System.TimeSpan(3, 0, 0, 0);
        System.TimeSpan offset3 = new System.TimeSpan(6, 0, 0, 0);
        System.TimeSpan offset4 = new System.TimeSpan(13, 0, 0, 0);

        date1 += offset1;
        date2 += offset2;
        date3 += offset3;
        date4 += offset4;

        offerDates[0] = GetMillisFromDateTime(date1);
        offerDates[1] = GetMillisFromDateTime(date2);
        offerDates[2] = GetMillisFromDateTime(date3);
        offerDates[3] = GetMillisFromDateTime(date4);

        Debug.Log("Offer dates: " + offerDates[0] + " "+ offerDates[1] + " "+ offerDates[2] + " "+ offerDates[3]);

        return offerDates;
    }

    /// <summary>
    /// Returns -1 for none, 4 for the night theme trial, or 0 to 3 for the scheduled offer whose
    /// window holds the current time. A purchase disables all of them. Later offers are checked
    /// first, and each offer shows only while its Passed flag is 0.
    /// </summary>
    public static int SpecialOfferToShowInGame()
    {
        if (shopData == null)
        {
            return -1;
        }

        if (shopData.specialOfferPurchased == 1) return -1;

        // Back-dates the trial start by 5 minutes and 100 ms, so the 5-minute delay checked below
        // has already passed and the trial window opens at once; it is saved so it opens only
        // once.
        if (shopData.tryNightThemePassed == 1 && !ScenesManager.tryNightThemeInProgress && shopData.tryNightThemeStartTime == 0)
        {
            shopData.tryNightThemeStartTime = CurrentTimeMillis - (5*60*1000) - 100;
            DataController.SavePlayer();
        }

        // Shows the trial from 5 to 20 minutes after tryNightThemeStartTime: with start T, 4 is
        // returned for now strictly between T+5min and T+20min.
        if (shopData.tryNightThemePassed == 1 &&  shopData.tryNightThemeStartTime + (5 * 60 * 1000) < CurrentTimeMillis && shopData.tryNightThemeStartTime + (5 * 60 * 1000) + (15 * 60 * 1000) > CurrentTimeMillis)
        {
            return 4;
        }

        long[] offerDates = GetOfferDatesInMillis();

        // The last offer has no following date, so its window is a fixed 24 hours after its start.
        if (offerDates[3] < CurrentTimeMillis && CurrentTimeMillis < offerDates[3] + 24 * 3600 * 1000 && shopData.specialOffer4Passed == 0)
        {
            return 3;
        }

        // Each earlier offer runs from its own start until the next offer's start; offer 2 spans
        // day D+6 18:00 to day D+13 18:00.
        if (offerDates[2] < CurrentTimeMillis && CurrentTimeMillis < offerDates[3] && shopData.specialOffer3Passed == 0)
        {
            return 2;
        }

        if (offerDates[1] < CurrentTimeMillis && CurrentTimeMillis < offerDates[2] && shopData.specialOffer2Passed == 0)
        {
            return 1;
        }

        if (offerDates[0] < CurrentTimeMillis && CurrentTimeMillis < offerDates[1] && shopData.specialOffer1Passed == 0)
        {
            return 0;
        }

        return -1;
    }

    /// <summary>
    /// Parses a "|"-separated list, so "1|0|2" gives [1, 0, 2]; any piece that is not an integer
    /// makes int.Parse throw FormatException.
    /// </summary>
    public static int[] StringToIntArray(string text)
    {
        string[] intsStr = text.Split('|');

        int[] intArray = new int[intsStr.Length];
        for(int i =0; i<intsStr.Length; i++)
        {
            intArray[i] = int.Parse(intsStr[i]);
        }

        return intArray;
    }

    /// <summary>
    /// Joins the values with "|" and no trailing separator, the format StringToIntArray reads back:
    /// [1, 0, 2] becomes "1|0|2".
    /// </summary>
    public static string IntArrayToString(int[] intArray)
    {
        string text =  string.Empty;

        for(int i=0; i<intArray.Length; i++)
        {
            text += intArray[i];

            if (i != intArray.Length - 1)
            {
                text += "|";
            }
        }

        return text;
    }

    /// <summary>
    /// Negative values are ignored. After updating a counter, every special pin is checked again so
    /// that newly reached goals unlock at once; the text built by each check is not used here.
    /// </summary>
    public static void ProcessSpecialUnlock(SpecialUnlockTypes type, int value = 1, bool save = false)
    {
        if (value < 0) return;

        switch (type)
        {
            // LEVEL, LEVEL_FLAGS and ENDLESS_SCORE have no counter here because
            // GetProgressSpecialUnlock reads their progress from PlayerData.
            case SpecialUnlockTypes.LEVEL:
                break;

            case SpecialUnlockTypes.THROW_PIN:
                shopData.special_pins_throw += value;
                break;
            case SpecialUnlockTypes.FAIL_COUNT:
                shopData.special_fail_count += value;
                break;
            case SpecialUnlockTypes.LUCKY_SPIN:
                shopData.special_lucky_wheel_spins += value;
                break;
            case SpecialUnlockTypes.COINS_COLLECT:
                shopData.special_coins_collected += value;
                break;
            case SpecialUnlockTypes.REVIVE_COUNT:
                shopData.special_revive_count += value;
                break;
            case SpecialUnlockTypes.LEVEL_FLAGS: 
                break;
            case SpecialUnlockTypes.FAIL_FIRST:
                shopData.special_fail_first_ball_count += value;
                break;
            case SpecialUnlockTypes.ENDLESS_SCORE:
                break;
            case SpecialUnlockTypes.FAIL_LAST:
                shopData.special_fail_last_ball_count += value;
                break;
        }

        // Ids 0 to 24 are checked, so specialPinsUnlockType and specialPinsUnlockState need at
        // least 25 entries.
        for (int i = 0; i < 25; i++)
        {
            string unlockText;
            GetProgressSpecialUnlock(i, out unlockText);
        }

        if (save)
            SavePlayer();
    }

    /// <summary>
    /// Returns {current, target} for special pin id. Row id of specialPinsUnlockType holds the
    /// condition type, then the target. If the target is reached it also marks the pin unlocked,
    /// and a pin still at state 0 triggers the unlock animation.
    /// </summary>
    public static int[] GetProgressSpecialUnlock(int id, out string unlockTextValue)
    {
        int[] progress = new int[2];
        progress[1] = ShopData.specialPinsUnlockType[id][1];
        unlockTextValue = string.Empty;

        // A type value outside the enum matches no case, leaving progress[0] at 0 and the text
        // empty.
        switch ((SpecialUnlockTypes) ShopData.specialPinsUnlockType[id][0])
        {
            case SpecialUnlockTypes.LEVEL:
                // LEVEL progress is the current level minus one, so a target of 10 is met once
                // GetCurrentLevel returns 11.
                progress[0] = (DataController.PlayerData.GetCurrentLevel() - 1);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.WinLevelXXX"), progress[1]);
                break;
            case SpecialUnlockTypes.THROW_PIN:
                progress[0] = (DataController.shopData.special_pins_throw);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.ThrowXXXPins"), progress[1]);
                break;
            case SpecialUnlockTypes.FAIL_COUNT:
                progress[0] = (DataController.shopData.special_fail_count);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.FailXXXTimes"), progress[1]);
                break;
            case SpecialUnlockTypes.LUCKY_SPIN:
                progress[0] = (DataController.shopData.special_lucky_wheel_spins);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.SpinLuckyXXXTimes"), progress[1]);
                break;
            case SpecialUnlockTypes.COINS_COLLECT:
                progress[0] = (DataController.shopData.special_coins_collected);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.CollectXXXCoins"), progress[1]);
                break;
            case SpecialUnlockTypes.REVIVE_COUNT:
                progress[0] = (DataController.shopData.special_revive_count);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.ReviveXXXTimes"), progress[1]);
                break;
            case SpecialUnlockTypes.LEVEL_FLAGS:
                progress[0] = (DataController.PlayerData.GetBonusLevel(0) - 1);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.WinXXXFlags"), progress[1]);
                break;
            case SpecialUnlockTypes.FAIL_FIRST:
                progress[0] = (DataController.shopData.special_fail_first_ball_count);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.FailXXXTimesFirst"), progress[1]);
                break;
            case SpecialUnlockTypes.ENDLESS_SCORE:
                progress[0] = (DataController.PlayerData.GetTopScore());
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.EndlessScoreXXX"), progress[1]);
                break;
            case SpecialUnlockTypes.FAIL_LAST:
                progress[0] = (DataController.shopData.special_fail_last_ball_count);
                unlockTextValue = string.Format(LanguageManager.Instance.GetTextValue("Pin.FailXXXTimesLast"), progress[1]);
                break;
        }

        
        // States above 1 are returned unchanged. State 0 shows the animation and becomes 1, and
        // state 1 stays 1, which is the value ShowPinNotificationIcon looks for.
        if (progress[0] >= progress[1])
        {
            if(shopData.specialPinsUnlockState[id] > 1)
            {
                return progress;
            }
            if(shopData.specialPinsUnlockState[id] == 0)
            {
                // Special pin id is shown by pinItems[id + 20] of the pins screen, so id 3 uses
                // pinItems[23].
                ScreenManager.Instance.achievementController.AnimShowSpecialPin(LanguageManager.Instance.GetTextValue("Pin.NewPinUnlocked"), unlockTextValue.ToUpper(), ScreenManager.Instance.GetMainScreen.subScreens.GetScreenPins.pinItems[id + 20].pinSprite);
            }
            shopData.specialPinsUnlockState[id] = 1;
        }

        return progress;
    }

    /// <summary>
    /// Returns true if any special pin state equals exactly 1, and false for an empty array.
    /// </summary>
    public static bool ShowPinNotificationIcon()
    {
        bool show = false;

        for (int i = 0; i < shopData.specialPinsUnlockState.Length; i++)
        {
            if (shopData.specialPinsUnlockState[i] == 1) show = true;
        }

        return show;
    }
}
