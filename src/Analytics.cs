/*
 * Keeps one persistent analytics object alive across scene loads and turns game events into Google
 * Analytics calls, mostly LogEvent with a category, action, label and numeric value. Many labels
 * or actions embed the session number read from DataController.AnalyticsData at call time.
 * Per-mode start counts build up in the public session fields and are sent and zeroed together by
 * TrackSession. The first-level event is sent at most once per object lifetime, and the
 * lucky-wheel open count is kept in PlayerPrefs so it keeps growing across app runs.
 */
using System;
using UnityEngine;

public class Analytics : MonoBehaviour
{
    /// <summary>
    /// Start counts per game mode for the current session; TrackSession reports each nonzero one
    /// and then sets all four back to zero.
    /// </summary>
    [HideInInspector] public int sessionEndlessStarts;
    [HideInInspector] public int sessionArcadeStarts;
    [HideInInspector] public int sessionBonusStarts;
    [HideInInspector] public int sessionMultiplayerStarts;

    private static Analytics instance;
    public GoogleAnalyticsV4 googleAnalytics;
    /// <summary>
    /// Not persisted, so it is false again whenever a new Analytics object is created, such as
    /// after an app restart.
    /// </summary>
    private bool bFirstLevelSent;

    private string text;
    private GUIStyle guiStyle = new GUIStyle(); //create a new variable
    private bool logEnabled;

    /// <summary>
    /// A second copy loaded with a later scene destroys itself at once, so only the first object
    /// stays and survives scene changes.
    /// </summary>
    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void ResetSessionCounters()
    {
        sessionBonusStarts = 0;
        sessionArcadeStarts = 0;
        sessionEndlessStarts = 0;
        sessionMultiplayerStarts = 0;
    }
    /// <summary>
    /// Example: endless 3, arcade 0, bonus 2, multiplayer 0 in session 5 sends two events,
    /// "Session_5"/"Endless"/3 and "Session_5"/"Bonus"/2. Zero counts are skipped, and the reset at
    /// the end keeps a second call from reporting the same starts again.
    /// </summary>
    public void TrackSession()
    {
        if (sessionEndlessStarts > 0)
        {
            googleAnalytics.LogEvent("Game_starts", "Session_" + DataController.AnalyticsData.SessionCounter,
                "Endless", sessionEndlessStarts);
        }

        if (sessionArcadeStarts > 0)
        {
            googleAnalytics.LogEvent("Game_starts", "Session_" + DataController.AnalyticsData.SessionCounter, "Arcade",
                sessionArcadeStarts);
        }

        if (sessionBonusStarts > 0)
        {
            googleAnalytics.LogEvent("Game_starts", "Session_" + DataController.AnalyticsData.SessionCounter, "Bonus",
                sessionBonusStarts);
        }

        if (sessionMultiplayerStarts > 0)
        {
            googleAnalytics.LogEvent("Game_starts", "Session_" + DataController.AnalyticsData.SessionCounter,
                "Multiplayer", sessionMultiplayerStarts);
        }

        ResetSessionCounters();
    }

    public void TrackRateUs(string stars)
    {
        // The label uses the rate-show count as it is when this runs, so the order of this call
        // and IncreaseRateShowCount decides which show number is reported.
        googleAnalytics.LogEvent("Rate_us", stars, "Show_" + DataController.AnalyticsData.CurrentRateShowCount, 1);
    }
    
    public void TrackButtonClicked(string action)
    {
    }
    
    public void TrackEndlessFinish(int tryCount, int score)
    {
        googleAnalytics.LogEvent("Game", "Endless", "Try_" + tryCount, score);
    }
    
    public void TrackArcadeLevelCompleted(int level, int tryCount)
    {
        googleAnalytics.LogEvent("Game", "Arcade", "Level_" + level, tryCount);
    }
    
    public void TrackBonusLevelCompleted(int stage, int level, int tryCount)
    {
        googleAnalytics.LogEvent("Game", "Bonus", "Level_" + stage + "_" + level, tryCount);
    }

    public void TrackMultiplayerLevelCompleted(bool bot, bool completed)
    {
        googleAnalytics.LogEvent("Game", "Multiplayer", (bot ? "Bot" : "Man"), (completed ? 1 : 0));
    }

    public void TrackFirstStart()
    {
        googleAnalytics.LogEvent("First_steps", "First_open", "Session_" + DataController.AnalyticsData.SessionCounter, 1);
    }

    public void TrackInternetConnection()
    {
        googleAnalytics.LogEvent("Internet", "Session_" + DataController.AnalyticsData.SessionCounter,
            Application.internetReachability.ToString(), 1);
    }

    public void TrackFirstSign(string result)
    {
        googleAnalytics.LogEvent("First_steps", result, "Session_" + DataController.AnalyticsData.SessionCounter, 1);
    }

    public void TrackNightTheme()
    {
    }
    
    /// <summary>
    /// Sends "Play_level_1" only on the first call; every later call on this object does nothing.
    /// </summary>
    public void TrackFirstLevel()
    {
        if (!bFirstLevelSent)
        {
            googleAnalytics.LogEvent("First_steps", "Play_level_1",
                "Session_" + DataController.AnalyticsData.SessionCounter, 1);
            bFirstLevelSent = true;
        }
    }
    
    public void TrackEndlessTime(int trycount, float time)
    {
        // Convert.ToInt64 rounds the float to the nearest whole value and sends ties to the even
        // one, so 12.6 becomes 13 and 12.5 becomes 12.
        googleAnalytics.LogEvent("Game_time", "Endless", "Try_" + trycount, Convert.ToInt64(time));
    }
    
    public void TrackRemoveAds(string place)
    {
    }

    public void TrackRemoveAdsCompleted(string place)
    {
        // The revenue is a fixed constant with two zero amounts, so the reported value does not
        // follow the store's localized price.
        googleAnalytics.LogTransaction("Remove_ads", place, 1.99d, 0.0, 0.0);
    }

    public void TrackVideoLife()
    {
        // The label includes the live count at call time, so calling before or after lives are
        // added changes what is reported.
        googleAnalytics.LogEvent("Video_Add_Lives", "Video Lives", "Current lives: " + DataController.shopData.currentLives, 0);
    }
    
    public void TrackCoinsLife()
    {
        googleAnalytics.LogEvent("Coins_Add_Lives", "Coins Lives", "Current lives: " + DataController.shopData.currentLives, 0);
    }

    public void TrackVideoSkipArcade(int level, int count)
    {
        googleAnalytics.LogEvent("Skip_For_Coins", "Arcade", "Level_" + level, count);
    }

    public void TrackVideoSkipBonus(int level, int count)
    {
        googleAnalytics.LogEvent("Video_Skip_Bonus", "Bonus", "Level_" + level, count);
    }

    public void TrackLuckyWheelOpened(string from)
    {
        // Read, increment, write and save: the first open ever reports 1, and PlayerPrefs.Save
        // writes the new count to disk at once so it survives a crash.
        int count = PlayerPrefs.GetInt("Key.LuckyWheelOpened", 0);
        count++;
        googleAnalytics.LogEvent("Lucky_Wheel_Open", from, string.Empty, count);
        PlayerPrefs.SetInt("Key.LuckyWheelOpened", count);
        PlayerPrefs.Save();
    }

    public void TrackVideoRevive(string place)
    {
        googleAnalytics.LogEvent("Video_Revive", place, string.Empty, 0);
    }
    
    public void TrackVideoLuckyWheel()
    {
        googleAnalytics.LogEvent("Video_Lucky_Wheel", "Video Ad", string.Empty, 0);
    }

    public void TrackInappClicked(string id)
    {
        googleAnalytics.LogEvent("Inapp_Clicked", id, string.Empty, 0);
    }

    public void TrackVideo_AddCoinsLost(int stage, int level, int count)
    {
        googleAnalytics.LogEvent("Video_AddCoins_Lost", "Arcade/Bonus", "Level_" + stage + "_" + level, count);
    }

    public void TrackVideo_AddCoinsWin(int stage, int level, int count)
    {
        googleAnalytics.LogEvent("Video_AddCoins_Win", "Arcade/Bonus", "Level_" + stage + "_" + level, count);
    }

    public void TrackVideo_AddCoinsShop()
    {
        googleAnalytics.LogEvent("Video_AddCoins_Shop", "Shop", "Shop Video", 0);
    }

    public void TrackRevive(int reviveID, string type, int level)
    {
        googleAnalytics.LogEvent("Revive_Click", "Revive Count " + type, "Level " + level, reviveID);
    }

    public void TrackScreen(string scrName)
    {
            googleAnalytics.LogScreen(scrName);
    }

    public void TrackAdState(string label, bool isShown)
    {
        // A shown ad sends 1 and a skipped one sends 0, so summing values per label gives the
        // number shown.
        googleAnalytics.LogEvent("Ads_showrate", "Session_" + DataController.AnalyticsData.SessionCounter, label, isShown ? 1 : 0);
    }

    public void TrackBotStrength(int level, bool win, int pins)
    {
        // The value is the pin count, and the label splits results into Win and Lose per level.
        googleAnalytics.LogEvent("Multiplayer_bot_strength", "Level_" + level, win ? "Win" : "Lose", pins);
    }
}
