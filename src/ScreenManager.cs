/*
 * Owns the fixed array of top-level screens and switches between them with a hide-then-show
 * coroutine, tracking the active, current and previous screen types. On start it deactivates every
 * screen, then shows the gameplay screen on the first session or the main menu otherwise, and
 * applies the saved dark theme. It forwards rewarded-video and purchase results to the active or
 * main screen, and adds lives, capped at GameConfig.MAX_LIVES_COUNT.
 */
using SmartLocalization;
using System.Collections;
using UnityEngine;

/// <summary>
/// ScreenManager.cs
/// Manages which screens appear.
/// </summary>
public class ScreenManager
    : MonoBehaviour
{
    /// <summary>
    /// Static copy of the active screen type, set whenever the active screen changes so other code
    /// can read it without an instance.
    /// </summary>
    public static ScreenType currentScrType;

    public enum ScreenType
    {
        None, Game, Result, Main
    }

    public static ScreenManager Instance
    {
        get;
        private set;
    }

    public Analytics analytics
    {
        get => ScenesManager.Instance.analytics;
    }

    public ScreenMain GetMainScreen
    {
        // Relies on the serialized array order: index 0 must be the main menu and index 2 the
        // gameplay screen, or these casts fail.
        get => (ScreenMain)screens[0];
    }

    public ScreenGameplay GetGameScreen
    {
        get => (ScreenGameplay)screens[2];
    }

    [SerializeField]
    private Screen[] screens;

    [HideInInspector]
    public Screen activeScreenObject;
    private ScreenType prevScreen;
    public ScreenType activeScreen
    {
        get => activeScreenObject.getScreenType();
    }
    public ScreenType PrevScreen
    {
        get => prevScreen;
    }

    public DialogController dialogController;

    /// <summary>
    /// Carries the level number, level path and bonus flag filled by InitLevelData.
    /// </summary>
    [HideInInspector]
    public ScrData extras;

    public SubScreenController.Item mainScreenItem;

    public DarkThemeMenuController darkThemeMenuController;

    public AchievementPopup achievementController;

    public ParticleSystem particles_hearths;

    private void Awake()
    {
        // Instance is set before it is handed to the in-app controller, so that controller gets
        // this manager rather than null.
        Instance = this;
        ScenesManager.Instance.inappController.manager = Instance;
    }

    private void Start()
    {
        // Activating the gameplay screen once lets Unity run its Awake before the loop deactivates
        // every screen, this one included.
        screens[2].gameObject.SetActive(true);
        foreach (Screen s in screens)
        {
            s.gameObject.SetActive(false);
        }
        extras = new ScrData();
        prevScreen = ScreenType.None;
        mainScreenItem = SubScreenController.Item.Arcade;
        // On the first session the player goes straight into the current level on the gameplay
        // screen. Every later session opens the main menu.
        if (DataController.AnalyticsData.SessionCounter == 1)
        {
            analytics.TrackFirstStart();
            StartFirstSession();
            StartCoroutine(activeScreenObject.Show());
        }
        else
        {
            activeScreenObject = GetScreenByType(ScreenType.Main);
            ScreenManager.currentScrType = ScreenType.Main;
            StartCoroutine(activeScreenObject.Show());
        }
        // The dark theme applies only if it is both enabled and purchased.
        darkThemeMenuController.ReloadTheme(DataController.shopData.darkThemeEnabled == 1 && DataController.shopData.darkThemePurchased == 1);
        ScenesManager.Instance.analytics.TrackNightTheme();
    }

    private void OnSocialLoginCompleted(bool success)
    {
    }

    private void StartFirstSession()
    {
        InitLevelData(DataController.PlayerData.GetCurrentLevel(), false, string.Empty);
        activeScreenObject = GetScreenByType(ScreenType.Game);
        currentScrType = ScreenType.Game;
    }

    public void InitLevelData(int number, bool bonus = false, string path = "")
    {
        extras.AddInt(Keys.KEY_PLAYING_LEVEL, number);
        extras.AddString(Keys.KEY_LEVEL_PATH, path);
        extras.AddBool(Keys.KEY_BONUS_MODE, bonus);
    }

    public void QuitApp()
    {
        ScenesManager.Instance.QuitApp();
    }

    public void RefreshScreen()
    {
        // Re-runs the hide-and-show for the current type without the pause or resume calls that
        // changeScreen makes.
        StartCoroutine(ChangeScreenAnimation(activeScreenObject.getScreenType()));
    }

    /// <summary>
    /// Changes the screen.
    /// </summary>
    /// <param name="newScreen">New screen.</param>
    public void changeScreen(ScreenType newScreen)
    {
        // Heavy ad SDK and network work is paused only while on the gameplay screen, and resumed
        // on every other switch.
        if(newScreen == ScreenType.Game)
        {
            Debug.Log("!PAUSE HEAVY WORK");
            Heyzap.HeyzapAds.PauseExpensiveWork();
            NetworkTools.i.PauseNetworkTools();
        }
        else
        {
            Heyzap.HeyzapAds.ResumeExpensiveWork();
            NetworkTools.i.ResumeNetworkTools();
            Debug.Log("!RESUME HEAVY WORK");
        }
        StartCoroutine(ChangeScreenAnimation(newScreen));
    }

    /// <summary>
    /// Change screen animation (hide previous, show new)
    /// </summary>
    /// <param name="type">Screen type.</param>
    private IEnumerator ChangeScreenAnimation(ScreenType type)
    {
        // The old screen must finish hiding before the swap. The new screen's Show is started but
        // not awaited.
        yield return StartCoroutine(activeScreenObject.Hide());
        prevScreen = activeScreenObject.getScreenType();
        activeScreenObject = GetScreenByType(type);
        ScreenManager.currentScrType = type;
        StartCoroutine(activeScreenObject.Show());
    }

    public void OnVideoRewardedCompleted()
    {
        activeScreenObject.OnRewardedVideoFinished();
    }
    public void OnVideoRewardedInCompleted()
    {
        activeScreenObject.OnRewardedVideoUnFinished();
    }

    /// <summary>
    /// Gets the screen by type.
    /// </summary>
    /// <returns>The screen by type.</returns>
    /// <param name="type">Type.</param>
    private Screen GetScreenByType(ScreenType type)
    {
        foreach (Screen s in screens)
        {
            if (s.getScreenType() == type)
                return s;
        }
        Debug.LogError("ScreenManager.GetScreenType :: Unknown screen type");
        return null;
    }

    public void OnPurchaseCompleted(string product)
    {
        // While the main menu is active, handling waits on a coroutine until GetMainScreen returns
        // non-null. Otherwise it runs at once, and coin packs are then credited without animation.
        if (GetMainScreen.gameObject.activeInHierarchy)
        {
            StartCoroutine(OnPurchaseCompletedDelay(product));
        }
        else
        {
            GetMainScreen.OnPurchaseSuccess(product);
        }
    }

    IEnumerator OnPurchaseCompletedDelay(string product)
    {
        while (GetMainScreen == null)
        {
            yield return new WaitForEndOfFrame();
        }
        GetMainScreen.OnPurchaseSuccess(product);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            //if resume
            if (activeScreenObject != null)
            {
                SoundManager.Instance.PlayMusic();
            }
        }
    }

    public void AddLife(int amount)
    {
        // An amount of -1 starts unlimited lives from now and plays no particles. Other amounts
        // are clamped at the cap. With MAX_LIVES_COUNT 5, 3 lives and amount 4, only 2 are added.
        if (amount == -1)
        {
            DataController.shopData.unlimitedLivesStartTime = DataController.CurrentTimeMillis;
        }
        else
        {
            if (DataController.shopData.currentLives + amount > GameConfig.MAX_LIVES_COUNT)
                amount = GameConfig.MAX_LIVES_COUNT - DataController.shopData.currentLives;
            DataController.shopData.currentLives += amount;
            particles_hearths.Play();
        }

        // Only the main and result screens have a lives button to restart. Every screen refreshes
        // its indicators.
        if (activeScreen == ScreenType.Main)
            ((ScreenMain)activeScreenObject).livesButton.StartCountDownCoroutine();
        else if (activeScreen == ScreenType.Result)
            ((ScreenResult)activeScreenObject).livesButton.StartCountDownCoroutine();

        activeScreenObject.ReloadCoinsAndLivesIndicator();
    }

}
