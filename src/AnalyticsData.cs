/*
 * Holds persistent analytics counters: session number, endless runs, play counts for the current
 * level and bonus level, and how often the rate prompt was shown. Fields can only be read from
 * outside, and every change goes through an Increase or Reset method. Each of those methods calls
 * DataController.SaveAnalytics right after changing its counter, so every change is saved at once.
 */
using System;

[Serializable]
public class AnalyticsData
{
    private int sessionCounter;
    public int SessionCounter
    {
        get { return sessionCounter; }
    }

    private int endlessCounter;
    public int EndlessCounter
    {
        get { return endlessCounter;}
    }

    private int currentLevelPlayCount;
    public int CurrentLevelPlayCount
    {
        get { return currentLevelPlayCount;}
    }

    private int currentBonusPlayCount;
    public int CurrentBonusPlayCount
    {
        get { return currentBonusPlayCount; }
    }

    private int currentRateShowCount;
    public int CurrentRateShowCount
    {
        get 
        { 
            return currentRateShowCount; 
        }
    }


    /// <summary>
    /// Every counter starts at zero, so the first IncreaseSession makes the session number 1.
    /// </summary>
    public AnalyticsData()
    { 
        sessionCounter = 0;
        endlessCounter = 0;
        currentLevelPlayCount = 0;
        currentRateShowCount = 0;
        currentBonusPlayCount = 0;
    }

    /// <summary>
    /// Saves right after each change, so the count survives even if the app is closed before any
    /// other save happens.
    /// </summary>
    public void IncreaseRateShowCount()
    {
        currentRateShowCount++;
        DataController.SaveAnalytics();
    }

    public void IncreaseSession()
    {
        sessionCounter++;
        DataController.SaveAnalytics();
    }

    public void IncreaseCurrentLevelPlayCount()
    {
        currentLevelPlayCount++;
        DataController.SaveAnalytics();
    }

    public void IncreaseCurrentBonusPlayCount()
    {
        currentBonusPlayCount++;
        DataController.SaveAnalytics();
    }

    /// <summary>
    /// Zeroes only this counter, and the other counters keep their values.
    /// </summary>
    public void ResetCurrentLevelPlayCount()
    {
        currentLevelPlayCount = 0;
        DataController.SaveAnalytics();
    }

    public void ResetCurrentBonusPlayCount()
    {
        currentBonusPlayCount = 0;
        DataController.SaveAnalytics();
    }

    public void IncreaseEndlessCount()
    {
        endlessCounter++;
        DataController.SaveAnalytics();
    }
}
