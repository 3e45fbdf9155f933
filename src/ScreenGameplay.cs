/*
 * Runs one round of play: before the screen shows it reads the level number, level path and bonus
 * flag from manager.extras, loads the level, switches on either the arcade or the endless
 * controller and sets up the matching HUD. After the show animation it either starts movement at
 * once or waits for the tutorial dialog to close. SetWin, SetLose and SetEndlessOver end the round
 * by writing result flags into manager.extras and moving to the Result screen. SetLose and
 * SetEndlessOver may first offer a revive, paid with coins or with a rewarded video. The static
 * INPUT_LOCK and REVIVE flags expose revive state to other code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using SmartLocalization;

public class ScreenGameplay : Screen
{
    /// <summary>
    /// While true, OnInput drops taps; Revive sets it and GoToResult and BeforeAnimationShow clear
    /// it.
    /// </summary>
    public static bool INPUT_LOCK = false;
    [SerializeField]
    GameplayController gameArcade;
    [SerializeField]
    GameplayController gameEndless;
    [SerializeField]
    TextMeshPro textLevel;
    [SerializeField]
    TextMeshPro textScore;
    [SerializeField]
    TextMeshPro textHighscore;
    [SerializeField]
    GameObject pinsCount;
    [SerializeField]
    TextMeshPro pinsCountText;
    /// <summary>
    /// A value of -1 selects endless mode; any other value is an arcade or bonus level number.
    /// </summary>
    int level;
    string levelPath;
    bool isBonus;
    GameplayController activeController;
    Level levelData;
    /// <summary>
    /// Revive offers made this round, reset on each show; once it exceeds 2 no further offer is
    /// made.
    /// </summary>
    int reviveCount = 0;

    /// <summary>
    /// Coin cost of the pending revive, or -1 when the player cannot afford it.
    /// </summary>
    int reviveValue = -1;
    public TextMeshPro coinsText;

    /// <summary>
    /// True only while the revive dialog is waiting for an answer.
    /// </summary>
    public static bool REVIVE = false;

    protected override void BeforeAnimationShow()
    {
        HideCoins();
        INPUT_LOCK = false;
        SoundManager.Instance.PlayMusic();
        levelPath = manager.extras.GetString(Keys.KEY_LEVEL_PATH);
        level = manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL);
        isBonus = manager.extras.GetBool(Keys.KEY_BONUS_MODE);
        reviveCount = 0;
        // levelData must be loaded before SetUIBonus reads its lvlNameKey and before Init receives
        // it.
        levelData = DataController.Load(level, levelPath); 
        AdsController.Instance.ShowBanner(false);
        
        // Bonus and arcade levels share the gameArcade controller and differ only in HUD,
        // analytics and win handling.
        if (level == -1)
        {
            manager.analytics.TrackScreen("Gameplay - Endless");
            gameArcade.gameObject.SetActive(false);
            gameEndless.gameObject.SetActive(true);
            activeController = gameEndless;
            SetUIEndless();
        }
        else if (!isBonus)
        {
            manager.analytics.TrackScreen("Gameplay - Arcade");

            gameArcade.gameObject.SetActive(true);
            gameEndless.gameObject.SetActive(false);
            activeController = gameArcade;
            SetUIArcade();

            // Fires only for level 1 in the first session.
            if (DataController.AnalyticsData.SessionCounter == 1 && level == 1)
            {
                manager.analytics.TrackFirstLevel();
            }

        }
        else
        {
            manager.analytics.TrackScreen("Gameplay - Bonus");
            gameArcade.gameObject.SetActive(true);
            gameEndless.gameObject.SetActive(false);
            activeController = gameArcade;
            SetUIBonus();
        }

        // Init runs last, after the branch above has chosen which controller is active.
        activeController.Init(level, levelData);
    }

    /// <summary>
    /// ShowTutorial returning false means no tutorial is pending, so play starts here; otherwise
    /// OnTutorialClose starts it.
    /// </summary>
    protected override IEnumerator AnimationShow()
    {
        yield return StartCoroutine(animationController.Show());
        if (!activeController.ShowTutorial(OnTutorialClose))
            StartGame();
    }

    void OnTutorialClose(BaseDialog.ResultState res)
    {
        // Endless mode uses level -1, so no tutorial flag is stored for it.
        if(level != -1)
        {
            DataController.PlayerData.CheckTutorialAsSeen(level);
        }

        StartGame();
    }

    protected override IEnumerator AnimationHide()
    {
        yield return StartCoroutine(animationController.Hide());
    }

    protected override void AfterAnimationHide()
    {

    }

    protected override void OnBackPressed()
    {
        OnPausePressed();
    }

    public void OnPausePressed()
    {
        // Pausing is ignored while a two-button or revive dialog is open, so the pause dialog
        // never stacks on them.
        if (manager.dialogController.currDialog == DialogController.DialogType.TwoButton || manager.dialogController.currDialog == DialogController.DialogType.Revive)
            return;
        // Movement stays stopped for any pause result other than Continue.
        activeController.SetMove(false);
        manager.dialogController.ShowPause((BaseDialog.ResultState result) => {
            if (result == BaseDialog.ResultState.Continue)
            {
                activeController.SetMove(true);
            }
            else if (result == BaseDialog.ResultState.Menu)
            {
                manager.changeScreen(ScreenManager.ScreenType.Main);
            }
        });
    }

    public void OnInput()
    {
        if (INPUT_LOCK)
            return;
        activeController.OnClick();
    }

    protected override void Update()
    {
        base.Update();
    
        // Up fires once per press, while a held Down key fires OnInput on every frame.
        if (Input.GetKeyDown(KeyCode.UpArrow)||Input.GetKey(KeyCode.DownArrow))
        {
            OnInput();
        }
        
    }

    void StartGame()
    {
        activeController.SetMove(true);
    }

    void SetUIEndless()
    {
        manager.analytics.sessionEndlessStarts++;
        DataController.AnalyticsData.IncreaseEndlessCount();

        textLevel.gameObject.SetActive(false);
        textScore.gameObject.SetActive(true);
        pinsCount.SetActive(false);
        textHighscore.gameObject.SetActive(true);
        textHighscore.text = LanguageManager.Instance.GetTextValue("Game.TopScore") + ": " + DataController.PlayerData.GetTopScore();

    }

    void SetUIArcade()
    {
        manager.analytics.sessionArcadeStarts++;

        // The play count only grows when this is the player's current level, not when an earlier
        // level is replayed.
        if (level == DataController.PlayerData.GetCurrentLevel())
        {
            DataController.AnalyticsData.IncreaseCurrentLevelPlayCount();
        }

        textLevel.gameObject.SetActive(true);
        // Shows the level as episode number, a dash, then its number within that episode.
        textLevel.text = LevelHelper.GetLevelEpisode(level) + "-" + LevelHelper.GetNumberInEpisode(level);
        textScore.gameObject.SetActive(false);
        pinsCount.SetActive(true);
        textHighscore.gameObject.SetActive(false);
    }

    void SetUIBonus()
    {
        manager.analytics.sessionBonusStarts++;

        if (DataController.PlayerData.GetBonusLevel(0) == level)
        {
            DataController.AnalyticsData.IncreaseCurrentBonusPlayCount();
        }
        textLevel.gameObject.SetActive(true);
        textLevel.text = LanguageManager.Instance.GetTextValue(levelData.lvlNameKey).ToUpper();
        textScore.gameObject.SetActive(false);
        pinsCount.SetActive(true);
        textHighscore.gameObject.SetActive(false);
    }

    public void SetScoreText(int score)
    {
        textScore.text = score.ToString();
    }
    public void SetRemainingPins(int remainingPins)
    {
        pinsCountText.text = remainingPins.ToString();
    }
    public void SetWin()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundWin);
        // Win fades the music for 1.8 seconds; losses use 1 second.
        SoundManager.Instance.FadeMusic(.1f, .2f, 1.8f);
        if (!isBonus)
            ArcadeWin();
        else
            BonusWin();
    }

    /// <summary>
    /// Writes the flags the Result screen reads, then advances progress only when the won level is
    /// the player's current one, so replaying an old level changes nothing.
    /// </summary>
    void ArcadeWin()
    {
        manager.extras.AddBool(Keys.KEY_ARCADE_MODE, true);
        manager.extras.AddBool(Keys.KEY_WIN, true);

        
        // When level equals LAST_LEVEL, level+1 exceeds it, so the else branch marks the last
        // level and does not call IncreaseLevel.
        if (level+1 <= LevelHelper.LAST_LEVEL)
        {
            manager.extras.AddBool(Keys.KEY_LASTLEVEL, false);
            if (level == DataController.PlayerData.GetCurrentLevel())
            {
                manager.analytics.TrackArcadeLevelCompleted(level, DataController.AnalyticsData.CurrentLevelPlayCount);
                DataController.AnalyticsData.ResetCurrentLevelPlayCount();

                DataController.PlayerData.IncreaseLevel();
            }

            StartCoroutine(GoToResult());
        }
        else
        {
            manager.extras.AddBool(Keys.KEY_LASTLEVEL, true);
            if (level == DataController.PlayerData.GetCurrentLevel())
            {
                manager.analytics.TrackArcadeLevelCompleted(level, DataController.AnalyticsData.CurrentLevelPlayCount);
                DataController.AnalyticsData.ResetCurrentLevelPlayCount();
            }
            StartCoroutine(GoToResult());
        }
    }

    void BonusWin()
    {
        manager.extras.AddBool(Keys.KEY_ARCADE_MODE, true);
        manager.extras.AddBool(Keys.KEY_WIN, true);

        // Only winning the bonus level stored in slot 0 counts as progress; IncreaseBonusLevel
        // returning false means no further bonus level, so KEY_LASTLEVEL becomes true.
        if (DataController.PlayerData.GetBonusLevel(0) == level)
        {
            manager.analytics.TrackBonusLevelCompleted(1, level, DataController.AnalyticsData.CurrentBonusPlayCount);

            DataController.AnalyticsData.ResetCurrentBonusPlayCount();
            if (DataController.PlayerData.IncreaseBonusLevel(0))
                manager.extras.AddBool(Keys.KEY_LASTLEVEL, false);
            else
                manager.extras.AddBool(Keys.KEY_LASTLEVEL, true);
        }
        else
            manager.extras.AddBool(Keys.KEY_LASTLEVEL, false);

        StartCoroutine(GoToResult());
    }

    public void SetLose()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundLose);
        SoundManager.Instance.FadeMusic(.1f, .2f, 1f);
        manager.extras.AddBool(Keys.KEY_ARCADE_MODE, true);
        manager.extras.AddBool(Keys.KEY_WIN, false);
        manager.extras.AddBool(Keys.KEY_LASTLEVEL, false);


        // No revive once three offers were made, while the player's level is 6 or lower, or when
        // the current throw is at most half the dot count (integer division: 15 dots gives 7).
        if (reviveCount > 2 || DataController.PlayerData.GetCurrentLevel() <= 6 || ThrowDotController.currentThrow <= gameArcade.GetDotCount/2)
        {
            StartCoroutine(GoToResult());
        }
        else
        {
            Revive();
        }
    }

    public void SetEndlessOver(int score, float timeplayed)
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundLose);
        SoundManager.Instance.FadeMusic(.1f, .2f, 1f);
        manager.analytics.TrackEndlessFinish(DataController.PlayerData.EndlessNumOfPlays, score);
        manager.analytics.TrackEndlessTime(DataController.PlayerData.EndlessNumOfPlays, timeplayed);
        manager.extras.AddBool(Keys.KEY_ARCADE_MODE, false);

        manager.extras.AddInt(Keys.KEY_ENDLESS_SCORE, score);
        


        // Endless mode uses a fixed threshold of 20 throws instead of half the dot count.
        if (reviveCount > 2 || DataController.PlayerData.GetCurrentLevel() <= 6 || ThrowDotController.currentThrow <= 20)
        {
            StartCoroutine(GoToResult());
        }
        else
        {
            Revive();
        }
    }

    /// <summary>
    /// Waits 1 second after showing an interstitial, or 0.1 seconds without one, before switching
    /// to Result; input is unlocked only after the switch.
    /// </summary>
    IEnumerator GoToResult()
    {
        AdsController.Instance.HideBanner();
        if (AdsController.Instance.IsInterstitialAvailable())
        {
            AdsController.Instance.ShowInterstitial();
            yield return new WaitForSeconds(1f);
            manager.changeScreen(ScreenManager.ScreenType.Result);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            manager.changeScreen(ScreenManager.ScreenType.Result);
        }

        INPUT_LOCK = false;
    }

    public void HideCoins()
    {
        coinsText.transform.parent.gameObject.SetActive(false);
    }
    public void ShowCoins()
    {
        coinsText.text = DataController.shopData.coins + string.Empty;
        coinsText.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Locks input and shows the coin balance while the revive dialog is open.
    /// </summary>
    void Revive()
    {

        REVIVE = true;
        INPUT_LOCK = true;
        ShowCoins();
        reviveCount++;
        // reviveCount is raised first, so offers one to three read reviveCost[0], [1] and [2].
        int cost = GameConfig.reviveCost[reviveCount-1];
        // Example: a cost of 50 with 30 coins gives -1, which is passed to the dialog with the
        // callback.
        reviveValue = cost <= DataController.shopData.coins ? cost : -1;
        GetDialogController().ShowRevive((BaseDialog.ResultState result) =>
        {
            if(result == BaseDialog.ResultState.Negative)
            {
                HideCoins();
                // Declining goes straight to the Result screen with the flags already written by
                // SetLose or SetEndlessOver.
                StartCoroutine(GoToResult());
            }else if(result == BaseDialog.ResultState.Revive)
            {
                StartCoroutine(ReviveDelay(reviveValue));
                string mode = activeController.GetType() == typeof(ArcadeController) ? "Arcade" : "Endless";
                if (isBonus)
                {
                    mode = "Bonus";
                }
                manager.analytics.TrackRevive(reviveCount, mode, manager.extras.GetInt(Keys.KEY_PLAYING_LEVEL));
            }else if(result == BaseDialog.ResultState.Revive_Ad)
            {
                // Setting the count to 3 stops any later offer this round; the revive itself
                // happens in OnRewardedVideoFinished.
                reviveCount = 3;

                manager.analytics.TrackVideoRevive((activeController.GetType() == typeof(ArcadeController)) ? "Arcade/Bonus" : "Endless");
                AdsController.Instance.ShowRewardedVideo();
            }
            // Cleared after any answer, including results not handled above.
            REVIVE = false;
        }, BaseDialog.ResultState.Negative, reviveValue);
    }

    /// <summary>
    /// Counts coins down over about 0.6 seconds, then returns the dot to the board for the active
    /// mode.
    /// </summary>
    IEnumerator ReviveDelay(int reviveValue)
    {
        // The revive is counted toward the special unlock before coins are taken.
        DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.REVIVE_COUNT, 1);
        yield return new WaitForSeconds(.1f);
        if (reviveValue != -1)
        {
            int goalCount = DataController.shopData.coins - reviveValue;

            // Example: at a deltaTime of 1/60 this is about 36 frames.
            int frames = (int)(.6f / Time.deltaTime);
            for(int i = 0;i<frames; i++)
            {

                // Integer division drops the remainder: a cost of 100 over 36 frames takes 2 per
                // frame, 72 in all.
                DataController.shopData.coins -= reviveValue / frames;
                ShowCoins();
                yield return new WaitForEndOfFrame();
            }
            // Setting goalCount here makes the final balance exact despite the rounded steps
            // above.
            DataController.shopData.coins = goalCount;
            ShowCoins();
        }
        yield return new WaitForSeconds(.03f);
        HideCoins();
        yield return new WaitForSeconds(.17f);

        if (activeController.GetType() == typeof(ArcadeController))
            activeController.ReturnDotArcade();
        else
            activeController.ReturnDotEndless();

        coinsText.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Same return-to-play sequence as ReviveDelay, without charging coins, for a revive paid by
    /// video.
    /// </summary>
    IEnumerator ReviveVideoDelay()
    {

        yield return new WaitForSeconds(.1f);

        HideCoins();
        yield return new WaitForSeconds(.17f);

        if (activeController.GetType() == typeof(ArcadeController))
            activeController.ReturnDotArcade();
        else
            activeController.ReturnDotEndless();

        coinsText.transform.localScale = Vector3.one;
    }

    public override void OnRewardedVideoFinished()
    {
        StartCoroutine(ReviveVideoDelay());
    }

    /// <summary>
    /// An unfinished video counts as declining the revive and ends the round.
    /// </summary>
    public override void OnRewardedVideoUnFinished()
    {
        StartCoroutine(GoToResult());
    }
    public override void ReloadCoinsAndLivesIndicator()
    {
        
    }
    public override void OnPaymentsInitialized()
    {
    }
}
