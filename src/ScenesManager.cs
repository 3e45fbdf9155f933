/*
 * Keeps one persistent instance alive across scene loads. Awake sets frame rate, orientation and
 * tween capacity and loads saved data. Start counts a session and runs a coroutine that sets up
 * ads, encrypted prefs, localisation, in-app purchases, AppsFlyer and Facebook, each step held
 * while the game screen is active. OnApplicationPause is the other main entry: on pause it stops
 * music, records the time, schedules Android local notifications and saves; on resume it
 * reactivates Facebook, tracks sessions, cancels notifications and shows the special-offer button
 * now or defers it until the main menu. A night-theme trial runs on a five-minute window stored in
 * shopData and then opens a buy dialog that queues offer 4. The static
 * shouldShowNotificationForOffer and tryNightThemeInProgress link the resume logic, the deferral
 * coroutine and notification scheduling.
 */
using System;
using System.Collections;
using DG.Tweening;
using Facebook.Unity;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake by the first instance. Later copies destroy themselves, so other code reaches
	/// the manager through this field.
	/// </summary>
	public static ScenesManager Instance = null;
	public Analytics analytics;
	/// <summary>
	/// Integer handed between scenes. SetExtraData writes it and ExtraSceneData reads it back;
	/// ChangeScene does not reset it.
	/// </summary>
	private int extraSceneData;
    public IAPurchaser inappController;
	/// <summary>
	/// Tick time of the last pause. It starts at DateTime.MinValue so the resume branch can tell
	/// that no pause was recorded yet and skip the session count.
	/// </summary>
	private long pauseTimeTicks = System.DateTime.MinValue.Ticks;
	public SceneName activeScene;
	private bool firstInit = true;
	public GameObject isRootedWarning;
    public GameObject resetBtn;

    //Special offer
    private Coroutine specialOfferMenuDelayer = null;

    public int ExtraSceneData
	{
		get
		{
			return this.extraSceneData;
		}
	}

    

    private void Awake()
    {
        // A second copy appears when a scene holding this object loads again. Destroying it at
        // once keeps Instance on the persistent original, and the return skips the setup so it
        // runs once.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        // Hidden before Instance is set. A duplicate never reaches this line because it returns
        // above.
        resetBtn.SetActive(false);

        Instance = this;
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = 60;
        UnityEngine.Screen.orientation = ScreenOrientation.Portrait;
        // The first two DOTween.Init flags turn on tween recycling and safe mode. SetCapacity
        // reserves room for 200 tweeners and 10 sequences up front.
        DOTween.Init(true, true, LogBehaviour.Default).SetCapacity(200, 10);

        // Loaded in Awake so that Start, which calls IncreaseSession on AnalyticsData, finds the
        // data in place.
        LoadData();
    }

    void Start(){
        // Counts the cold launch as a session. Resumes are counted in OnApplicationPause only
        // after more than ten minutes away.
        DataController.AnalyticsData.IncreaseSession();
        analytics.TrackInternetConnection();

        StartCoroutine(DelayedSdkLoader());

        NetworkTools.i.StartNetworkAndTimeCheck();
    }

    /// <summary>
    /// Sets up each SDK in turn with fixed pauses of 1.25, 0.5, 0.4, 0.7 and 0.6 seconds, about
    /// 3.45 s before Facebook. Before each step it waits frame by frame while the game screen is
    /// active, so no step starts during play. ZPlayerPrefs must be initialised before the version
    /// key is written through it.
    /// </summary>
    private IEnumerator DelayedSdkLoader()
    {
        yield return new WaitForSeconds(1.25f);

        while (ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Game)
        {
            yield return new WaitForEndOfFrame();
        }

        AdsController.Instance.Init();

        yield return new WaitForSeconds(0.5f);

        while (ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Game)
        {
            yield return new WaitForEndOfFrame();
        }

        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
        // Writes the bundle version through encrypted prefs, which needs the Initialize call just
        // above.
        ZPlayerPrefs.SetString(Keys.KEY_VERSION, Common.BundleVersion.ToString());

        LanguageManager.SetDontDestroyOnLoad();

        yield return new WaitForSeconds(0.4f);

        while (ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Game)
        {
            yield return new WaitForEndOfFrame();
        }

        inappController.Init();

        yield return new WaitForSeconds(0.7f);

        while (ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Game)
        {
            yield return new WaitForEndOfFrame();
        }

        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setIsDebug(false);
        AppsFlyer.setAppID("YOUR_APP_ID");
        // Key, debug flag and app ID are set before init, which takes the key again along with the
        // name of a callback object.
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");

        yield return new WaitForSeconds(0.6f);

        while (ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Game)
        {
            yield return new WaitForEndOfFrame();
        }

        // OnApplicationPause runs the same check on every resume. Whichever path finds the SDK
        // initialised only reports an app activation.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Callback from FB.Init. Activation is reported only if init succeeded; otherwise a log line
    /// is the only trace.
    /// </summary>
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Facebook calls this when its UI covers or uncovers the game. Setting timeScale to 0 freezes
    /// time-scaled updates until it is set back to 1.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Reads the current offer index from DataController on every access. A value of -1 means no
    /// offer is due, and 0 to 4 select the cases in SpecialOfferSelector.
    /// </summary>
    public static int SpecialOfferToShowID
    {
        get
        {
            return DataController.SpecialOfferToShowInGame();
        }
    }

    /// <summary>
    /// Index of the offer whose deferral coroutine is still waiting for the main menu, or -1.
    /// ScheduleSpecialOfferNotifications reads it to fire that offer's notification after 5
    /// seconds, and it schedules no offer notifications while the value is 4.
    /// </summary>
    private static int shouldShowNotificationForOffer = -1;

    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it
    /// returns.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        { 
            SoundManager.Instance.StopMusicInstant();
            // Recorded so the resume branch can measure the time away.
            pauseTimeTicks = System.DateTime.Now.Ticks;

            // Notifications are scheduled only when enabled in shop data. The resume branch
            // cancels them all, so they exist only while the app is in the background.
            if(DataController.shopData.notificationsEnabled == 1)
            {
                ScheduleFullLivesNotification();
                ScheduleLuckyWheelNotifications();
                ScheduleSpecialOfferNotifications();
            }

            // The deferral is stopped only after notifications are scheduled, so a pending offer
            // still gets its 5-second notification. shouldShowNotificationForOffer is left as it
            // is, and the resume branch starts a new deferral if one is still needed.
            if (specialOfferMenuDelayer != null)
            {
                StopCoroutine(specialOfferMenuDelayer);
            }
            specialOfferMenuDelayer = null;

            // Player data is saved at the end of every pause.
            DataController.SavePlayer();
        }
        else
        {
            // Same init-or-activate step as at the end of DelayedSdkLoader, so activation is
            // reported on each return to the foreground.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }

            // A return flagged by AdsController.IsAdOnScreen is not tracked as a session. The flag
            // is cleared here so the next resume is tracked.
            if (!AdsController.IsAdOnScreen)
            {
                analytics.TrackSession();
            }
            else
            {
                AdsController.IsAdOnScreen = false;
            }

            //Session increase
            if (TimeSpan.FromTicks(System.DateTime.Now.Ticks - pauseTimeTicks).TotalMinutes > 10)
            {
                if (pauseTimeTicks != System.DateTime.MinValue.Ticks)
                {
                    DataController.AnalyticsData.IncreaseSession();
                }
            }

            // Removes both scheduled and already shown notifications once the player is back.
            Area730.Notifications.AndroidNotifications.cancelAll();
            Area730.Notifications.AndroidNotifications.clearAll();

            //Special offer
            int toShowInGame = DataController.SpecialOfferToShowInGame();

            // While the night-theme trial runs, offer 4 is left to the trial flow, which queues it
            // itself after the buy dialog.
            if (tryNightThemeInProgress && toShowInGame == 4)
            {
                return;
            }

            // Runs only when an offer is due and none has been bought. In the main scene on the
            // menu screen the button appears at once; anywhere else the deferral coroutine waits,
            // and only one deferral is started at a time.
            if (toShowInGame != -1 && DataController.shopData.specialOfferPurchased != 1)
            {
                if (activeScene == SceneName.Main)
                {
                    if (ScreenManager.currentScrType == ScreenManager.ScreenType.Main)
                    {
                        ScreenMain scrMain = ScreenManager.Instance.GetMainScreen;
                        Debug.Log("Offer resume: Som v menu "+ toShowInGame);
                        SpecialOfferSelector(scrMain);
                    }
                    else
                    {
                        Debug.Log("Offer resume: Main ale nie v menu "+ toShowInGame);
                        if (specialOfferMenuDelayer == null)
                        {
                            specialOfferMenuDelayer = StartCoroutine(SpecialOfferMenuDelayer(toShowInGame));
                        }
                    }
                }
                else
                {
                    Debug.Log("Offer resume: ani main ani menu" + toShowInGame);
                    if (specialOfferMenuDelayer == null)
                    {
                        specialOfferMenuDelayer = StartCoroutine(SpecialOfferMenuDelayer(toShowInGame));
                    }
                }
            }
            else
            {
                Debug.Log("No need for special offer");
            }
        }
    }

    /// <summary>
    /// Polls every 0.15 s until both the main scene and the main menu screen are active, then waits
    /// frames until a screen object exists. While it waits, shouldShowNotificationForOffer holds
    /// offerID so a pause schedules that offer's notification soon. The button itself is chosen
    /// again by SpecialOfferSelector from SpecialOfferToShowID, not from offerID.
    /// </summary>
    private IEnumerator SpecialOfferMenuDelayer(int offerID)
    {
        shouldShowNotificationForOffer = offerID;

        while (ScreenManager.currentScrType != ScreenManager.ScreenType.Main || activeScene != SceneName.Main)
        {
            yield return new WaitForSeconds(0.15f);
        }
        // Cleared before the offer is shown, so a pause after this point schedules offers on their
        // normal dates.
        shouldShowNotificationForOffer = -1;

        while(ScreenManager.Instance.activeScreenObject == null)
        {
            yield return new WaitForEndOfFrame();
        }

        SpecialOfferSelector(ScreenManager.Instance.GetMainScreen);
    }

    /// <summary>
    /// Shows the button for offer index 0 to 4. Any other value, including -1, matches no case and
    /// only saves. In each case the offer's start time is set to now only while its passed flag is
    /// 0, so a repeated call after the flag is set keeps the earlier start time.
    /// </summary>
    private void SpecialOfferSelector(ScreenMain scrMain)
    {
        if (DataController.shopData.specialOfferPurchased == 1)
        {
            return;
        }

        int sOfferID = SpecialOfferToShowID;

        switch (sOfferID)
        {
            case 0:
                if (DataController.shopData.specialOffer1Passed == 0)
                {
                    DataController.shopData.specialOfferCurrentStartTime = DataController.CurrentTimeMillis;
                }
                ShopWindow.specialOffer = true;
                scrMain.ShowSpecialOfferButton(sOfferID);
                break;
            case 1:
                if (DataController.shopData.specialOffer2Passed == 0)
                {
                    DataController.shopData.specialOfferCurrentStartTime = DataController.CurrentTimeMillis;
                }
                ShopWindow.specialOffer = true;
                scrMain.ShowSpecialOfferButton(sOfferID);
                break;
            case 2:
                if (DataController.shopData.specialOffer3Passed == 0)
                {
                    DataController.shopData.specialOfferCurrentStartTime = DataController.CurrentTimeMillis;
                }
                ShopWindow.specialOffer = true;
                scrMain.ShowSpecialOfferButton(sOfferID);
                break;
            case 3:
                if (DataController.shopData.specialOffer4Passed == 0)
                {
                    DataController.shopData.specialOfferCurrentStartTime = DataController.CurrentTimeMillis;
                }
                ShopWindow.specialOffer = true;
                scrMain.ShowSpecialOfferButton(sOfferID);
                break;
            case 4:
                if (DataController.shopData.specialOfferNightPassed == 0)
                {
                    DataController.shopData.specialOfferCurrentStartTime = DataController.CurrentTimeMillis;
                }
                ShopWindow.specialOffer = true;
                scrMain.ShowSpecialOfferButton(sOfferID);
                break;
        }
        // Saves even when no case matched.
        DataController.SavePlayer();
    }

    /// <summary>
    /// The session is tracked first because Application.Quit ends the app.
    /// </summary>
    public void QuitApp()
	{
        analytics.TrackSession();

        Application.Quit ();
	}

	public void SetExtraData(int data)
	{
		this.extraSceneData = data;
	}

	/// <summary>
	/// The main scene lets the screen dim under system settings, and other scenes keep it awake.
	/// The enum value is loaded as a build index, so SceneName's order must match the build list:
	/// Main 0, NetworkGame 1, MultiplayerBot 2.
	/// </summary>
	public void ChangeScene(SceneName name)
	{
        if (name == SceneName.Main)
        {
            UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        else
        {
            UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        SceneManager.LoadScene((int)name);
	}

	/// <summary>
	/// Clears all PlayerPrefs first, then the saved player through DataController.
	/// </summary>
	public void DeletePlayerPrefs()
	{
		PlayerPrefs.DeleteAll ();
		DataController.DeletePlayer ();
	}

	#region Notifications

    /// <summary>
    /// Each value is passed to NotificationBuilder as the notification ID, so the values must stay
    /// distinct.
    /// </summary>
    public enum NotificationType : int
    {
        ThreeDayReminder = 1,
        FiveDayReminder = 2,

        SpecialOffer1 = 3,
        SpecialOffer2 = 4,
        SpecialOffer3 = 5,
        SpecialOffer4 = 6,

        LuckyWheel = 7,

        LifeRestore = 8
    }

    private static int shouldShowNotificationForWheel = -1;

    /// <summary>
    /// Full lives are reached at the regeneration start plus one interval per missing life. For
    /// example, start T, 3 missing and interval D give T + 3D, and the delay is that time minus
    /// now. If that moment has already passed, nothing is scheduled.
    /// </summary>
    public static void ScheduleFullLivesNotification()
    {
        long fullLifeDate = DataController.shopData.currentLivesStartTime + DataController.GetMissingLives() * GameConfig.LIVES_REGENERATION_DELTA_TIME_MSEC;
        if (DataController.CurrentTimeMillis < fullLifeDate)
        {
            Area730.Notifications.NotificationBuilder lifeNotifBuilder = new Area730.Notifications.NotificationBuilder((int)NotificationType.LifeRestore, "Color Pin", LanguageManager.Instance.GetTextValue("Notification.Lives"));
            lifeNotifBuilder.setTicker(LanguageManager.Instance.GetTextValue("Notification.Lives")).setDefaults(2).setDelay(fullLifeDate - DataController.CurrentTimeMillis).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
            Area730.Notifications.AndroidNotifications.scheduleNotification(lifeNotifBuilder.build());
        }
        else
        {
            Debug.Log("Life notif OLD");
        }
    }

    /// <summary>
    /// Next(0, 100) returns 0 to 99. Values 51 to 99 (49 of 100) choose Lucky1, and 0 to 50 choose
    /// Lucky2.
    /// </summary>
    public static void ScheduleLuckyWheelNotifications()
    {
        System.Random rand = new System.Random();
        long wheelDate = DataController.GetWheelDateInMillis();
        string notifText = rand.Next(0, 100) > 50 ? LanguageManager.Instance.GetTextValue("Notification.Lucky1") : LanguageManager.Instance.GetTextValue("Notification.Lucky2");

        // Scheduled only when the wheel date lies in the future, with a delay in milliseconds
        // until that date.
        if (DataController.CurrentTimeMillis < wheelDate)
        {
            Area730.Notifications.NotificationBuilder wheelNotifBuilder = new Area730.Notifications.NotificationBuilder((int)NotificationType.LuckyWheel, "Color Pin", notifText);
            wheelNotifBuilder.setTicker(notifText).setDefaults(2).setDelay(wheelDate - DataController.CurrentTimeMillis).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
            Area730.Notifications.AndroidNotifications.scheduleNotification(wheelNotifBuilder.build());
        }
        else
        {
            Debug.Log("Lucky spin notif OLD");
        }
    }

    /// <summary>
    /// Schedules up to four offer notifications, one per future date from GetOfferDatesInMillis at
    /// indexes 0 to 3. An offer whose deferral is pending, meaning shouldShowNotificationForOffer
    /// equals its index, fires after 5000 ms even if its date has passed. Nothing is scheduled once
    /// an offer is bought or while offer 4 is pending.
    /// </summary>
    public static void ScheduleSpecialOfferNotifications()
    {
        if (DataController.shopData.specialOfferPurchased == 1)
        {
            return;
        }

        if (shouldShowNotificationForOffer == 4)
        {
            return;
        }

        string specialOffer1Text = LanguageManager.Instance.GetTextValue("Notification.Offer1");
        string specialOffer2Text = LanguageManager.Instance.GetTextValue("Notification.Offer2");
        string specialOffer3Text = LanguageManager.Instance.GetTextValue("Notification.Offer3");
        string specialOffer4Text = LanguageManager.Instance.GetTextValue("Notification.Offer4");

        // Read at indexes 0 to 3, so the array must hold at least four dates.
        long[] offerDates = DataController.GetOfferDatesInMillis();

        if (DataController.CurrentTimeMillis < offerDates[0] || shouldShowNotificationForOffer == 0)
        {
            Area730.Notifications.NotificationBuilder offerNotif1 = new Area730.Notifications.NotificationBuilder((int)NotificationType.SpecialOffer1, "Color Pin", specialOffer1Text);
            // For example, a pending offer 0 gets a 5000 ms delay. Otherwise a date 60,000 ms
            // ahead gets a delay of 60,000 ms.
            offerNotif1.setTicker(specialOffer1Text).setDefaults(2).setDelay(shouldShowNotificationForOffer == 0 ? 5000 : offerDates[0] - DataController.CurrentTimeMillis).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
            Area730.Notifications.AndroidNotifications.scheduleNotification(offerNotif1.build());
        }
        else
        {
            Debug.Log("Offer 1 notif is OLD");
        }

        if (DataController.CurrentTimeMillis < offerDates[1] || shouldShowNotificationForOffer == 1)
        {
            Area730.Notifications.NotificationBuilder offerNotif2 = new Area730.Notifications.NotificationBuilder((int)NotificationType.SpecialOffer2, "Color Pin", specialOffer2Text);
            offerNotif2.setTicker(specialOffer2Text).setDefaults(2).setDelay(shouldShowNotificationForOffer == 1 ? 5000 : offerDates[1] - DataController.CurrentTimeMillis).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
            Area730.Notifications.AndroidNotifications.scheduleNotification(offerNotif2.build());
        }
        else
        {
            Debug.Log("Offer 2 notif is OLD");
        }

        if (DataController.CurrentTimeMillis < offerDates[2] || shouldShowNotificationForOffer == 2)
        {
            Area730.Notifications.NotificationBuilder offerNotif3 = new Area730.Notifications.NotificationBuilder((int)NotificationType.SpecialOffer3, "Color Pin", specialOffer3Text);
            offerNotif3.setTicker(specialOffer3Text).setDefaults(2).setDelay(shouldShowNotificationForOffer == 2 ? 5000 : offerDates[2] - DataController.CurrentTimeMillis).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
            Area730.Notifications.AndroidNotifications.scheduleNotification(offerNotif3.build());
        }
        else
        {
            Debug.Log("Offer 3 notif is OLD");
        }

        if (DataController.CurrentTimeMillis < offerDates[3] || shouldShowNotificationForOffer == 3)
        {
            Area730.Notifications.NotificationBuilder offerNotif4 = new Area730.Notifications.NotificationBuilder((int)NotificationType.SpecialOffer4, "Color Pin", specialOffer4Text);
            offerNotif4.setTicker(specialOffer4Text).setDefaults(2).setDelay(shouldShowNotificationForOffer == 3 ? 5000 : offerDates[3] - DataController.CurrentTimeMillis).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
            Area730.Notifications.AndroidNotifications.scheduleNotification(offerNotif4.build());
        }
        else
        {
            Debug.Log("Offer 4 notif is OLD");
        }
    }

    /// <summary>
    /// Schedules two reminders at 13:30 local time, a number of days ahead that depends on today's
    /// weekday. Tuesday 10:00 gives +2 days plus 3h30, which is Thursday 13:30, and +6 days, which
    /// is Monday 13:30. After 13:30 the added span is negative: Tuesday 15:00 gives 2 days minus
    /// 1h30, still Thursday 13:30.
    /// </summary>
    public static void ScheduleLocalNotification()
    {
        TimeSpan firstTimeSpan;
        TimeSpan secondTimeSpan;

        switch (DateTime.Now.DayOfWeek)
        {
            case DayOfWeek.Sunday:
                firstTimeSpan = new TimeSpan(3, 0, 0, 0);
                secondTimeSpan = new TimeSpan(4, 0, 0, 0);
                break;
            case DayOfWeek.Monday:
                firstTimeSpan = new TimeSpan(3, 0, 0, 0);
                secondTimeSpan = new TimeSpan(7, 0, 0, 0);
                break;
            case DayOfWeek.Tuesday:
                firstTimeSpan = new TimeSpan(2, 0, 0, 0);
                secondTimeSpan = new TimeSpan(6, 0, 0, 0);
                break;
            case DayOfWeek.Wednesday:
                firstTimeSpan = new TimeSpan(5, 0, 0, 0);
                secondTimeSpan = new TimeSpan(7, 0, 0, 0);
                break;
            case DayOfWeek.Thursday:
                firstTimeSpan = new TimeSpan(4, 0, 0, 0);
                secondTimeSpan = new TimeSpan(5, 0, 0, 0);
                break;
            case DayOfWeek.Friday:
                firstTimeSpan = new TimeSpan(3, 0, 0, 0);
                secondTimeSpan = new TimeSpan(5, 0, 0, 0);
                break;
            case DayOfWeek.Saturday:
                firstTimeSpan = new TimeSpan(3, 0, 0, 0);
                secondTimeSpan = new TimeSpan(5, 0, 0, 0);
                break;
            // Every DayOfWeek value has its own case above. This branch gives zero spans so both
            // variables are definitely assigned.
            default:
                firstTimeSpan = new TimeSpan();
                secondTimeSpan = new TimeSpan();
                break;
        }

        string notifText1 = LanguageManager.Instance.GetTextValue("Notification.Body1");
        string notifText2 = LanguageManager.Instance.GetTextValue("Notification.Body2");

        // Span from now to 13:30 today, negative after 13:30. Adding it to a whole-day span places
        // each reminder at 13:30.
        TimeSpan timePassed = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 13, 30, 0) - DateTime.Now;

        firstTimeSpan += timePassed;
        secondTimeSpan += timePassed;

        Area730.Notifications.NotificationBuilder notifBuilder = new Area730.Notifications.NotificationBuilder((int)NotificationType.ThreeDayReminder, "Color Pin", notifText1);
        notifBuilder.setTicker(notifText1).setDefaults(2).setDelay(firstTimeSpan).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
        Area730.Notifications.AndroidNotifications.scheduleNotification(notifBuilder.build());

        notifBuilder = new Area730.Notifications.NotificationBuilder((int)NotificationType.FiveDayReminder, "Color Pin", notifText2);
        notifBuilder.setTicker(notifText2).setDefaults(2).setDelay(secondTimeSpan).setAutoCancel(true).setSmallIcon("ic_notification_white").setLargeIcon("ic_notification");
        Area730.Notifications.AndroidNotifications.scheduleNotification(notifBuilder.build());
    }

    #endregion

    /// <summary>
    /// Colors and the data path are set before any store is loaded. Each store is loaded only if
    /// still null, so data already set up is not replaced.
    /// </summary>
    private void LoadData()
	{
		DataController.LoadColors ();
		DataController.SetDataPath ();

		// check if not initialized already (for modular approach)
		if (DataController.GameSettings == null)
		{
			DataController.GameSettings = DataController.LoadGameSettings ();
		}
		if (DataController.PlayerData == null)
		{
			DataController.LoadPlayer ();
		}
		if (DataController.AnalyticsData == null)
		{
			DataController.LoadAnalytics ();
		}
		if (DataController.Tutorials == null)
		{
			DataController.Tutorials = DataController.LoadTutorials ();
		}
	}

	/// <summary>
	/// A masterTextureLimit of 1 drops textures to half resolution on devices reporting 128 MB or
	/// less of graphics memory; 0 keeps full textures.
	/// </summary>
	private void SetQuality()
	{
		if (SystemInfo.graphicsMemorySize <= 128)
		{
			QualitySettings.masterTextureLimit = 1;	// half textures
		}
		else
		{
			QualitySettings.masterTextureLimit = 0;	// full textures
		}
	}

    /// <summary>
    /// Backed by a 0/1 field in shopData, so the trial state persists with the player data. Each
    /// set saves the player at once.
    /// </summary>
    public static bool tryNightThemeInProgress
    {
        get
        {
            return DataController.shopData.tryNightThemeInProgress == 1;
        }
        set
        {
            if (value)
            {
                DataController.shopData.tryNightThemeInProgress = 1;
            }
            else
            {
                DataController.shopData.tryNightThemeInProgress = 0;
            }
            DataController.SavePlayer();
        }
    }

    /// <summary>
    /// Only sets the flag. The trial coroutine starts through StartNightThemeCoroutine.
    /// </summary>
    public void TryNightThemeStart()
    {
        shouldShowTryNightTheme = true;
    }

    public static bool shouldShowTryNightTheme = false;
    public static Coroutine tryNightThemeCoroutine = null;
    /// <summary>
    /// Stops any earlier trial coroutine first, so two never drive the countdown at once.
    /// </summary>
    public void StartNightThemeCoroutine()
    {
        StopNightThemeCoroutine();
        tryNightThemeCoroutine = StartCoroutine(TryNightThemeCoroutine());
    }

    public void StopNightThemeCoroutine()
    {
        if (tryNightThemeCoroutine != null) StopCoroutine(tryNightThemeCoroutine);
    }

    public static bool startSpecialOfferNight = false;
    private Coroutine showBuyThemeDialogCoroutine = null;
	/// <summary>
	/// Runs the five-minute night-theme trial. The window starts on the first run, while the passed
	/// flag is 0, and starts again when the player first turns on the dark theme; both times are
	/// stored in shopData. If the window has already ended, it goes straight to cleanup. Otherwise
	/// it shows the button and popup, waits for the dark theme, counts down every 0.33 s, then
	/// turns the theme off and opens the buy dialog.
	/// </summary>
	public IEnumerator TryNightThemeCoroutine()
    {
        Debug.Log("TRY NIGHT THEME COROUTINE");
        if (DataController.shopData.tryNightThemePassed == 0)
        {
            DataController.shopData.tryNightThemeStartTime = DataController.CurrentTimeMillis;
            DataController.SavePlayer();
        }

        // 5 × 60 × 1000 = 300,000 ms. The l suffix makes the arithmetic long.
        long endTime = DataController.shopData.tryNightThemeStartTime + 5l * 60 * 1000; //5 mienut

        if (endTime > DataController.CurrentTimeMillis)
        {
            shouldShowTryNightTheme = false;
            tryNightThemeInProgress = true;

            ScreenManager.Instance.GetMainScreen.ShowNightThemeButton(delegate
            {
                Vector3 localPos = ScreenManager.Instance.GetMainScreen.darkSwitchBtn.localPosition;
                if (DataController.shopData.tryNightThemePassed == 0)
                {
                    ScreenManager.Instance.GetMainScreen.darkSwitchBtn.DOScale(new Vector3(1.06f, 0.94f, 1), 0.9f).SetLoops(16).OnComplete(() =>
                    {
                        ScreenManager.Instance.GetMainScreen.darkSwitchBtn.localScale = Vector3.one;
                    });
                }
            });

            if (DataController.shopData.tryNightThemePassed == 0)
            {
                ScreenManager.Instance.GetMainScreen.darkSwitchBtnDay.SetActive(false);
                ScreenManager.Instance.GetMainScreen.darkSwitchBtnNight.SetActive(true);
                ScreenManager.Instance.GetMainScreen.tryNightThemePopup.SetActive(true);
                ScreenManager.Instance.GetMainScreen.tryNightThemeBG.SetActive(true);
            }

            int[] currentTimeLeft = DataController.SplitTime(endTime - DataController.CurrentTimeMillis);

            ScreenManager.Instance.GetMainScreen.tryNightThemeCountDownText.transform.parent.gameObject.SetActive(true);
            // Shows index 1 and then index 0 of SplitTime's result, each padded to two digits.
            ScreenManager.Instance.GetMainScreen.tryNightThemeCountDownText.text = string.Format("{0:00}:{1:00}", currentTimeLeft[1], currentTimeLeft[0]);

            // Holds the trial until the player turns on the dark theme. A trial already marked
            // passed skips this wait.
            while (DataController.shopData.darkThemeEnabled == 0 && DataController.shopData.tryNightThemePassed == 0)
            {
                yield return new WaitForEndOfFrame();
            }

            // On first activation the five minutes restart from the moment the theme was turned
            // on. A resumed trial keeps its stored start.
            if (DataController.shopData.tryNightThemePassed == 0)
            {
                DataController.shopData.tryNightThemeStartTime = DataController.CurrentTimeMillis;
            }
            endTime = DataController.shopData.tryNightThemeStartTime + 5l * 60 * 1000; //5 mienut

            DataController.shopData.tryNightThemePassed = 1;
            DataController.SavePlayer();

            // The loop also runs past zero while a game is in progress, so the theme is not
            // switched off mid-game. The remaining time passed to SplitTime can then be negative.
            while (endTime > DataController.CurrentTimeMillis || ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Game)
            {
                currentTimeLeft = DataController.SplitTime(endTime - DataController.CurrentTimeMillis);
                ScreenManager.Instance.GetMainScreen.tryNightThemeCountDownText.text = string.Format("{0:00}:{1:00}", currentTimeLeft[1], currentTimeLeft[0]);
                yield return new WaitForSeconds(0.33f);
                Debug.Log("Active screen: "+ScreenManager.Instance.activeScreen);
            }

            Debug.Log("Hide try night theme");
            ScreenManager.Instance.GetMainScreen.HideNightThemeButton();
            // Turns the theme off and reloads the menu, then clears the flags and queues the buy
            // dialog. The else branch repeats the same steps.
            DataController.shopData.darkThemeEnabled = 0;
            ScreenManager.Instance.darkThemeMenuController.ReloadTheme(false);
            Instance.analytics.TrackNightTheme();
            ScreenManager.Instance.GetMainScreen.tryNightThemePopup.SetActive(false);
            ScreenManager.Instance.GetMainScreen.tryNightThemeBG.SetActive(false);
            ScreenManager.Instance.GetMainScreen.tryNightThemeCountDownText.transform.parent.gameObject.SetActive(false);

            tryNightThemeInProgress = false;
            ShowBuyThemeDialog();
        }
        else
        {
            // The window ended before this run, so the trial is marked passed and the same cleanup
            // follows.
            DataController.shopData.tryNightThemePassed = 1;
            Debug.Log("Hide try night theme - trial already invalid");
            ScreenManager.Instance.GetMainScreen.HideNightThemeButton();
            DataController.shopData.darkThemeEnabled = 0;
            ScreenManager.Instance.darkThemeMenuController.ReloadTheme(false);
            Instance.analytics.TrackNightTheme();
            ScreenManager.Instance.GetMainScreen.tryNightThemePopup.SetActive(false);
            ScreenManager.Instance.GetMainScreen.tryNightThemeBG.SetActive(false);
            ScreenManager.Instance.GetMainScreen.tryNightThemeCountDownText.transform.parent.gameObject.SetActive(false);

            tryNightThemeInProgress = false;
            ShowBuyThemeDialog();
        }

        // Final save also covers fields that the branches changed without saving.
        DataController.SavePlayer();
    }

    /// <summary>
    /// Starts a deferral for offer 4 without storing its handle in specialOfferMenuDelayer.
    /// </summary>
    public void StartSpecialOfferNight()
    {
        StartCoroutine(SpecialOfferMenuDelayer(4));
    }

    /// <summary>
    /// Stops any earlier dialog coroutine, so only one waits at a time.
    /// </summary>
    private void ShowBuyThemeDialog()
    {
        if (showBuyThemeDialogCoroutine != null)
        {
            StopCoroutine(showBuyThemeDialogCoroutine);
        }

        showBuyThemeDialogCoroutine = StartCoroutine(ShowBuyThemeDialogCoroutine());
    }

    /// <summary>
    /// Locks result-screen input and waits for any open dialog to close, plus 0.6 s, before showing
    /// the night-theme dialog. Its callback unlocks input and sends a positive answer to the shop
    /// from the result or main screen. On any answer it resets the night offer and queues offer 4
    /// through the deferral coroutine.
    /// </summary>
    private IEnumerator ShowBuyThemeDialogCoroutine()
    {
        ScreenResult.inputLock = true;

        while (DialogController.IS_THERE_DIALOG)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.6f);

        Debug.Log("Show Night Theme Dialog");
        ScreenManager.Instance.dialogController.ShowText(result =>
        {
            startSpecialOfferNight = true;
            ScreenResult.inputLock = false;
            if (result == BaseDialog.ResultState.Positive)
            {
                if (ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Result)
                {
                    ((ScreenResult)ScreenManager.Instance.activeScreenObject).OnShowShopClicked();
                }
                else if (ScreenManager.Instance.activeScreen == ScreenManager.ScreenType.Main)
                {
                    ScreenManager.Instance.GetMainScreen.OnSpecialOfferClicked();
                }
            }
            else
            {
                ScreenManager.Instance.GetMainScreen.ShowNightThemeButton(null);
            }

            if (specialOfferMenuDelayer != null)
            {
                StopCoroutine(specialOfferMenuDelayer);
            }
            // Cleared so SpecialOfferSelector sets a fresh start time when offer 4 is shown.
            DataController.shopData.specialOfferNightPassed = 0;
            specialOfferMenuDelayer = StartCoroutine(SpecialOfferMenuDelayer(4));
            DataController.SavePlayer();

            ScreenManager.Instance.GetMainScreen.ShowNightThemeButton(null);
            // The shop item index is the current offer index plus 3; for example, 4 gives item 7.
            ScreenManager.Instance.GetMainScreen.subScreens.GetScreenShop.GetWindow.ShowSpecialItem((ShopWindow.SpecialItem)(DataController.SpecialOfferToShowInGame() + 3));
        }
        , BaseDialog.ResultState.Negative, LanguageManager.Instance.GetTextValue("Menu.NightTheme"), LanguageManager.Instance.GetTextValue("Menu.KeepNightTheme"), true
        );
    }
    
    /// <summary>
    /// Returns true when the player has no lives and unlimited lives ran out, meaning start plus 3
    /// days (259,200,000 ms) lies in the past. A forced call always shows the dialog, and an
    /// unforced one shows it only when that condition holds. The dialog starts at most once per
    /// call.
    /// </summary>
    public bool ShowBuyLivesDialog(bool forceShowDialog = false)
    {
        if (forceShowDialog)
        {
            StartCoroutine(ShowBuyLivesDialogCoroutine());
        }

        if (DataController.shopData.currentLives == 0 && DataController.shopData.unlimitedLivesStartTime + 3l * 24 * 60 * 60 * 1000 < DataController.CurrentTimeMillis)
        {
            if (!forceShowDialog)
            {
                StartCoroutine(ShowBuyLivesDialogCoroutine());
            }
            return true;
        }

        return false;
    }

    private IEnumerator ShowBuyLivesDialogCoroutine()
    {
        // Waits one frame before the dialog is shown.
        yield return new WaitForEndOfFrame();

        // The video and coin choices add their configured lives, and the coin choice also deducts
        // 700 coins. The in-app choice passes -1 to AddLife. The indicators are refreshed after
        // any result, including the Negative default.
        ScreenManager.Instance.dialogController.ShowBuyLives(result =>
        {
            ScreenResult.inputLock = false;
            switch (result)
            {
                case BaseDialog.ResultState.Lives_Video:
                    ScreenManager.Instance.AddLife(GameConfig.LIVES_FOR_VIDEO);
                    break;
                case BaseDialog.ResultState.Lives_Coins:
                    DataController.shopData.coins -= 700;
                    ScreenManager.Instance.AddLife(GameConfig.LIVES_FOR_COINS);
                    break;
                case BaseDialog.ResultState.Lives_Inapp:
                    ScreenManager.Instance.AddLife(-1);
                    break;
            }

            ScreenManager.Instance.activeScreenObject.ReloadCoinsAndLivesIndicator();
        }, BaseDialog.ResultState.Negative);
    }

    /// <summary>
    /// The order sets the build index each scene loads with in ChangeScene.
    /// </summary>
    public enum SceneName
	{
        Main,
        NetworkGame,
        MultiplayerBot
    }
}
