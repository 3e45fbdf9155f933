/*
 * Serializable per-player state: level progress, sound and music settings, language, seen
 * tutorials, endless-mode data, bonus-stage progress and flags for rating and ads. Every mutator
 * except CheckTutorialAsSeen calls DataController.SavePlayer right after the change, so each
 * setting is written as soon as it is set. Getters only read fields. Upgrade rebuilds fields that
 * saves from older versions lack.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using SimpleJSON;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Purchasing;

/*
 * Player data holder, contains all needed information 
 */
[Serializable]
public class PlayerData
{
    private int currentLevel;
    private bool soundsEnabled;
    private bool musicEnabled;
    private string language;
    private List<int> seenTutorials;
    private List<int> bonusLevelProgress;
    private List<int> bonusLevelSize;
    private int endlessTopScore;
    private int lastLevel;
    private bool endlessUnlocked;
    private bool multiplayerUnlocked;
    private int rateDialogSession;
    private bool isRated;
    private long videoTimeStamp;
    private int endlessNumOfPlays;
    private bool removeAds;

    public PlayerData()
    { 
        currentLevel = 1;
        soundsEnabled = true;
        musicEnabled = true;
        language = Util.GetSystemLanguage();
        seenTutorials = new List<int>();
        endlessTopScore = 0;
        endlessUnlocked = false;
        multiplayerUnlocked = false;
        endlessNumOfPlays = 0;
        // Stored in DateTime ticks (100 ns units, local time), not the milliseconds used in
        // GameConfig.
        videoTimeStamp = DateTime.Now.Ticks;
        isRated = false;
        rateDialogSession = 0;
        removeAds = false;

        // The two bonus lists are indexed by stage and start with only stage 0, at progress 1 of
        // 70. Any other stage index throws ArgumentOutOfRangeException in the methods that read
        // them.
        bonusLevelProgress = new List<int>();
        bonusLevelProgress.Add(1);

       bonusLevelSize = new List<int>();
       bonusLevelSize.Add(70);

    }

    public int RateDialogSession
    {
        get { return rateDialogSession; }
    }

    public bool IsRated
    {
        get { return isRated; }
    }

    public long VideoTimeStamp
    {
        get { return videoTimeStamp; }
        // Saves on every assignment.
        set { videoTimeStamp = value; DataController.SavePlayer(); }
    }

    public int EndlessNumOfPlays
    {
       get { return endlessNumOfPlays; }
    }

    public bool RemoveAds
    {
        get { return removeAds; }
    }
        
    /// <summary>
    /// Saves older than version 19 get the default bonus lists and lose any stored bonus values.
    /// Version 19 changes nothing.
    /// </summary>
    public void Upgrade(int oldVersion)
    {
        if(oldVersion < 19)
        {
            bonusLevelProgress = new List<int>();
            bonusLevelProgress.Add(1);
            bonusLevelSize = new List<int>();
            bonusLevelSize.Add(70);
        }
        else if(oldVersion < 20)
        {
        }
    }

    public int GetBonusLevel(int stage)
    {
        return bonusLevelProgress[stage];
    }

    public bool IncreaseBonusLevel(int stage)
    {
        // With progress 69 and size 70, progress becomes 70 and the method returns true. At 70 it
        // returns false and does not save.
        if(bonusLevelProgress[stage] < bonusLevelSize[stage])
        {
            bonusLevelProgress[stage]++;
            DataController.SavePlayer();
            return true;
        }
        return false;
    }

    public int GetBonusLevelSize(int stage)
    {
        return bonusLevelSize[stage];
    }

    public bool IsAdsRemoved()
    {
       return removeAds;
    }

    public void SetRemoveAds()
    {
        removeAds = true;
        DataController.SavePlayer();
    }

    public void SetRated()
    {
        isRated = true;
        DataController.SavePlayer();
    }

    public void SetRateDialogSession()
    {
        // Copies the analytics session counter at the moment the rate dialog is shown, so the next
        // showing can be timed against it.
        rateDialogSession = DataController.AnalyticsData.SessionCounter;
        DataController.SavePlayer();
    }

    public void ToggleMusic()
    {
        musicEnabled = !musicEnabled;
        DataController.SavePlayer();
    }

    public bool IsMusic()
    {
        return musicEnabled;
    }

    public void ToggleSounds()
    {
        soundsEnabled = !soundsEnabled;
        DataController.SavePlayer();
    }

    public bool IsSounds()
    {
        return soundsEnabled;
    }

    public void EndlessPlayIncreaseCount()
    {
        endlessNumOfPlays++;
        DataController.SavePlayer();
    }

    public void IncreaseLevel()
    {
        currentLevel++;
        DataController.SavePlayer();
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    public string GetLanguage()
    {
        return language;
    }

    public void SetLanguage(string langCode)
    {
        language = langCode;
        // Switches the active localization at once, before the choice is saved.
        LanguageManager.Instance.ChangeLanguage(language);
        DataController.SavePlayer();
    }

    public bool WasTutorialSeen(int level)
    {
        if (seenTutorials.Contains(level))
            return true;

        return false;
    }

    public void CheckTutorialAsSeen(int level)
    {
        // Adds without checking for duplicates, which WasTutorialSeen tolerates. Nothing is saved
        // here.
        seenTutorials.Add(level);
    }

    public int GetTopScore()
    {
        return endlessTopScore;
    }

    public void SetTopScore(int value)
    {
        // Overwrites the stored score unconditionally, so the caller must decide whether the value
        // is a new best.
        endlessTopScore = value;
        DataController.SavePlayer();
    }

    public void UnlockEndless()
    {
        endlessUnlocked = true;
        DataController.SavePlayer();
    }

    public bool IsEndlessUnlocked()
    {
        return endlessUnlocked;
    }

}
