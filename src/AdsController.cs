using System.Collections;
using Heyzap;
using UnityEngine;

/// <summary>
/// Persistent singleton over the Heyzap ad network: banner, interstitial and rewarded video.
/// Banners and interstitials stop once ads are removed; rewarded videos stay, since the player asks
/// for them. A finished video is reported to ScreenManager, which passes it to the active screen.
/// </summary>
public class AdsController : MonoBehaviour
{
    public static AdsController Instance { get; private set; }

    /// <summary>
    /// True while an interstitial or a rewarded video covers the game.
    /// </summary>
    public static bool IsAdOnScreen { get; set; }

    [SerializeField] private string publisherId = "YOUR_HEYZAP_PUBLISHER_ID";

    /// <summary>
    /// Seconds between Init and the start of the ad network.
    /// </summary>
    [SerializeField] private float initDelay = 0.5f;

    private bool initStarted;
    private bool initialized;
    private bool adsDestroyed;

    // The banner wished by the last ShowBanner/HideBanner, shown once the network is up.
    private bool bannerWanted;
    private bool bannerTop;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    public void Init()
    {
        if (initStarted) return;
        initStarted = true;
        StartCoroutine(InitDelayed());
    }

    private IEnumerator InitDelayed()
    {
        yield return new WaitForSeconds(initDelay);

        HZInterstitialAd.SetDisplayListener(OnInterstitialState);
        HZIncentivizedAd.SetDisplayListener(OnRewardedVideoState);
        HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
        initialized = true;

        if (bannerWanted)
        {
            ShowBanner(bannerTop);
        }
    }

    #region Banner

    public void ShowBanner(bool top)
    {
        if (AdsRemoved()) return;

        bannerWanted = true;
        bannerTop = top;
        if (!initialized) return;

        HZBannerShowOptions options = new HZBannerShowOptions();
        options.Position = top ? HZBannerShowOptions.POSITION_TOP : HZBannerShowOptions.POSITION_BOTTOM;
        HZBannerAd.ShowWithOptions(options);
    }

    public void HideBanner()
    {
        bannerWanted = false;
        if (!initialized) return;

        HZBannerAd.Hide();
    }

    #endregion

    #region Interstitial

    public bool IsInterstitialAvailable()
    {
        return initialized && !AdsRemoved() && HZInterstitialAd.IsAvailable();
    }

    public void ShowInterstitial()
    {
        if (!IsInterstitialAvailable())
        {
            TrackAdState("Interstitial", false);
            return;
        }
        HZInterstitialAd.Show();
    }

    private void OnInterstitialState(string state, string tag)
    {
        if (state == "show")
        {
            OnAdShown("Interstitial");
        }
        else if (state == "hide")
        {
            OnAdHidden();
        }
    }

    #endregion

    #region Rewarded video

    public bool HasRewardedVideo()
    {
        return initialized && HZIncentivizedAd.IsAvailable();
    }

    /// <summary>
    /// With no video ready the caller hears at once that it was not watched, so it can let go of
    /// its input lock or move on.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (!HasRewardedVideo())
        {
            Debug.Log("AdsController :: no rewarded video ready");
            TrackAdState("Rewarded", false);
            if (ScreenManager.Instance != null)
                ScreenManager.Instance.OnVideoRewardedInCompleted();
            return;
        }
        HZIncentivizedAd.Show();
    }

    private void OnRewardedVideoState(string state, string tag)
    {
        if (state == "show")
        {
            OnAdShown("Rewarded");
        }
        else if (state == "hide")
        {
            OnAdHidden();
        }
        else if (state == "incentivized_result_complete")
        {
            if (ScreenManager.Instance != null)
                ScreenManager.Instance.OnVideoRewardedCompleted();
        }
        else if (state == "incentivized_result_incomplete")
        {
            if (ScreenManager.Instance != null)
                ScreenManager.Instance.OnVideoRewardedInCompleted();
        }
    }

    #endregion

    /// <summary>
    /// Back key: an ad on screen takes it and closes.
    /// </summary>
    public bool HeyzapBackHandle()
    {
        return HeyzapAds.OnBackPressed();
    }

    /// <summary>
    /// After remove ads is bought: the banner goes and no interstitial is shown any more.
    /// </summary>
    public void DestroyAds()
    {
        adsDestroyed = true;
        bannerWanted = false;
        if (initialized)
        {
            HZBannerAd.Destroy();
        }
    }

    private bool AdsRemoved()
    {
        return adsDestroyed || (DataController.PlayerData != null && DataController.PlayerData.IsAdsRemoved());
    }

    // A full-screen ad covers the game as if it had left: its music stops until the ad is gone.
    private void OnAdShown(string label)
    {
        IsAdOnScreen = true;
        TrackAdState(label, true);
        if (SoundManager.Instance != null)
            SoundManager.Instance.StopMusicInstant();
    }

    private void OnAdHidden()
    {
        IsAdOnScreen = false;
        if (SoundManager.Instance != null && ScreenManager.Instance != null)
            SoundManager.Instance.PlayMusic();
    }

    private void TrackAdState(string label, bool isShown)
    {
        if (ScenesManager.Instance != null && ScenesManager.Instance.analytics != null)
            ScenesManager.Instance.analytics.TrackAdState(label, isShown);
    }
}
