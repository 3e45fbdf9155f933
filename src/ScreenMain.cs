/*
 * Runs the main menu. On each show it restarts music, hides the banner, sets up the sub-screen
 * controller, and decides which side buttons (special offer, lucky wheel, night theme, settings)
 * slide into view, or opens the shop straight away when the static GO_TO_SHOP flag is set. The
 * lives button's countdown callback adds one life per finished countdown and restarts itself while
 * lives are missing. Purchase results reach OnPurchaseSuccess, which credits coins, unlocks the
 * theme or offer, saves, then passes the product on to the active sub-screen. Button visibility
 * comes from DOTween moves between fixed local positions, and most of it is blocked while the Shop
 * or Pins sub-screen is active.
 */
using DG.Tweening;
using SmartLocalization;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Main menu screen.
/// </summary>
public class ScreenMain
    : Screen
{

    /// <summary>
    /// One-shot request read by BeforeAnimationShow: when true, the next show opens the shop, hides
    /// the side buttons and resets the flag to false. While it is set, HideSpecialOfferButton does
    /// not bring the lucky wheel back.
    /// </summary>
    public static bool GO_TO_SHOP = false;

    [SerializeField]
    public SubScreenController subScreens;

    public TMPro.TextMeshPro coinTextValue;

    public tk2dSprite coinIcon;
    public tk2dSprite coinOverlay;

    [Header("Special buttons")]
    public Transform darkSwitchBtn;
    public CountdownAnimation crazyOfferBtn;
    public Transform luckyWheelButton;
    public CountdownAnimation livesButton;
    public Transform settingsButton;

    public GameObject tryNightThemeBG;
    public GameObject tryNightThemePopup;

    public GameObject darkSwitchBtnNight;
    public GameObject darkSwitchBtnDay;

    public TMPro.TextMeshPro tryNightThemeCountDownText;

    /// <summary>
    /// Language saved by OnSettingsClicked before the settings dialog opens, so
    /// onSettingsChangeState can tell whether it changed.
    /// </summary>
    private string lang;

    private void Awake()
    {

        // Starts every side button in its hidden pose. Duration 0 on the Y moves places the offer
        // and wheel buttons at once, with no visible slide.
        HideNightThemeButton();

        crazyOfferBtn.transform.DOLocalMoveY(1.35f, 0);
        luckyWheelButton.DOLocalMoveY(1.35f, 0);
        tryNightThemePopup.SetActive(false);
        tryNightThemeBG.SetActive(false);
        darkSwitchBtnNight.SetActive(false);
        tryNightThemeCountDownText.transform.parent.gameObject.SetActive(false);

        // Network events keep the wheel in step with connectivity. When the connection returns,
        // the wheel reappears only if ShopWindow allows it and the shop is not the open
        // sub-screen.
        NetworkTools.i.onInternetEnabled += (() => 
        {
            if(ShopWindow.CanShowLuckyWheel() && subScreens.activeItem!=SubScreenController.Item.Shop)
                ShowLuckyWheelButton();
        });
        NetworkTools.i.onInternetDisabled += (() => 
        {
            HideLuckyWheelButton();
        });
    }

    protected override void BeforeAnimationShow()
    {
        SoundManager.Instance.PlayMusic();
        AdsController.Instance.ShowBanner(false);
        // Must run before the button logic below, because ShowSettingsButton, ShowNightThemeButton
        // and the offer and wheel methods all read subScreens.activeItem.
        subScreens.Init(ScreenManager.Instance.mainScreenItem, manager);

        // Priority when not going to the shop: a pending offer ID (anything but -1) shows the
        // offer button. Otherwise a leftover specialOffer flag is cleared and the offer button
        // hidden. Only when neither applies is the lucky wheel shown, and only with internet.
        if (!GO_TO_SHOP)
        {
            if(ScenesManager.SpecialOfferToShowID != -1)
            {
                ShowSpecialOfferButton(ScenesManager.SpecialOfferToShowID);
            }
            else if(ShopWindow.specialOffer && ScenesManager.SpecialOfferToShowID == -1)
            {
                ShopWindow.specialOffer = false;
                HideSpecialOfferButton();
            }
            else if(NetworkTools.i.INTERNET && ShopWindow.CanShowLuckyWheel())
            {
                ShowLuckyWheelButton();
            }
        }

        ShowNightThemeButton();

        ShowSettingsButton();

        // If the trial still has to be shown, the shop request is not handled on this show, and
        // GO_TO_SHOP stays set.
        if (ScenesManager.shouldShowTryNightTheme)
        {            
            ScenesManager.Instance.StartNightThemeCoroutine();
        }
        else
        {
            if (GO_TO_SHOP)
            {
                // Started at most once: the static flag is cleared right after, and
                // OnSpecialOfferClicked follows the same start-then-clear pattern.
                if (ScenesManager.startSpecialOfferNight)
                {
                    ScenesManager.Instance.StartSpecialOfferNight();
                    ScenesManager.startSpecialOfferNight = false;
                }
                // Opens the shop first, then slides away the buttons that are not used there.
                // ShowSettingsButton and ShowNightThemeButton above already skip their move once
                // the shop is the active item.
                OnCoinsClicked();
                HideSettingsButton();
                HideNightThemeButton();
                HideSpecialOfferButton();
                HideLuckyWheelButton();
                GO_TO_SHOP = false;
            }
        }

        // night theme timeout fix
        if (!ScenesManager.shouldShowTryNightTheme && DataController.shopData.tryNightThemeStartTime + 300000L > DataController.CurrentTimeMillis)
        {
            // Two cases both restart the trial coroutine: no trial was requested but fewer than
            // 300000 CurrentTimeMillis units have passed since tryNightThemeStartTime, or that
            // span has passed while tryNightThemeInProgress is still true.
            ScenesManager.Instance.StartNightThemeCoroutine();
            UnityEngine.Debug.Log("MAIN: Should show night theme and passed time");
        }
        else if (DataController.shopData.tryNightThemeStartTime + 300000L < DataController.CurrentTimeMillis && ScenesManager.tryNightThemeInProgress)
        {
            UnityEngine.Debug.Log("MAIN: Try night theme and passed time");
            ScenesManager.Instance.StartNightThemeCoroutine();
        }

        // Replaces the callback on every show, so only one handler is ever attached. A life is
        // added only below MAX_LIVES_COUNT. Reaching the cap shows the localized "Menu.Max" text
        // in a font picked by language code, hides the dialog's counter and sets the start time to
        // 0. Below the cap the counter stays visible.
        livesButton.onCompleteExternal = (() =>
        {
            UnityEngine.Debug.Log("Lives countdown ended " + DataController.shopData.currentLives);
            if (DataController.shopData.currentLives < GameConfig.MAX_LIVES_COUNT)
                DataController.shopData.currentLives++;
            if(DataController.shopData.currentLives == GameConfig.MAX_LIVES_COUNT)
            {
                if (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ru")
                {
                    livesButton.timerText.font = FontManager.Instance.fontRussian;
                    livesButton.timerText.fontSharedMaterial = FontManager.Instance.defaultMaterialRussian;
                }
                else if (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "zh-CN")
                {
                    livesButton.timerText.font = FontManager.Instance.fontChina;
                    livesButton.timerText.fontSharedMaterial = FontManager.Instance.defaultMaterialChina;
                }
                else
                {
                    livesButton.timerText.font = FontManager.Instance.fontNormal;
                    livesButton.timerText.fontSharedMaterial = FontManager.Instance.defaultMaterial;
                }
                livesButton.timerText.text = LanguageManager.Instance.GetTextValue("Menu.Max");
                ScreenManager.Instance.dialogController.GetLivesDialog.timerText.text = LanguageManager.Instance.GetTextValue("Menu.Max");
                ScreenManager.Instance.dialogController.GetLivesDialog.livesTimeCounter.SetActive(false);
                DataController.shopData.currentLivesStartTime = 0;
            }
            else
            {
                ScreenManager.Instance.dialogController.GetLivesDialog.livesTimeCounter.SetActive(true);
            }
            // If lives are still missing, a new countdown starts from the current time, so lives
            // come back one per countdown.
            if (DataController.GetMissingLives() > 0)
            {
                DataController.shopData.currentLivesStartTime = DataController.CurrentTimeMillis;
                livesButton.StartCountDownCoroutine(-1);
            }
            ReloadCoinsAndLivesIndicator();
            DataController.SavePlayer();
        });
        // Also runs when lives are already full; the callback above handles the full case.
        livesButton.StartCountDownCoroutine(-1);
    }

    protected override IEnumerator AnimationShow()
    {
        yield return StartCoroutine(animationController.Show());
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
        subScreens.OnBackPressed();
    }


    public override IEnumerator Show()
    {
        // The object is activated first because Unity cannot start a coroutine on an inactive
        // GameObject, and the indicators are refreshed only after the base show animation
        // finishes.
        gameObject.SetActive(true);
        yield return StartCoroutine(base.Show());

        ReloadCoinsAndLivesIndicator();
    }

    public override void ReloadCoinsAndLivesIndicator()
    {
        coinTextValue.text = DataController.shopData.coins + string.Empty;
        // The lives count is written to the TextMeshPro on the button's first child, not to the
        // button's timerText.
        livesButton.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text = DataController.GetCurrentLives() + string.Empty;
    }

    /// <summary>
    /// Counts the coin label up over about one second of frames, then adds what is left.
    /// Example: amount 1500 at 60 fps gives 60 steps of 25. Integer division drops the remainder,
    /// which the final step adds back.
    /// </summary>
    public IEnumerator AddCoinsAnimation(int amount, float delay = 0.3f)
    {
        // Only the part not yet counted up is added at the end, so coins changed elsewhere during
        // the animation are kept.
        int rest = amount;

        // Rough frame rate taken from the current frame. A deltaTime of 0.0167 gives 59 steps, so
        // the count-up lasts about one second whatever the device speed.
        int frames = (int)(1 / Time.deltaTime);

        StartCoroutine(CoinsPulser(delay));

        // With amount 0 or 1 the loop is skipped and the whole amount is added in one step below.
        if (amount > 1)
        {
            for (int i = 0; i < frames; ++i)
            {
                DataController.shopData.coins += amount / frames;
                rest -= amount / frames;
                ReloadCoinsAndLivesIndicator();
                yield return new WaitForEndOfFrame();
            }
        }

        // The special unlock always receives the full purchased amount, whatever the per-frame
        // split.
        DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.COINS_COLLECT, amount, false);

        DataController.shopData.coins += rest;
        ReloadCoinsAndLivesIndicator();
        // Saves only after the last step, so progress is stored with the final total.
        DataController.SavePlayer();
    }

    IEnumerator CoinsPulser(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Each tween runs 0.1 s and loops 10 times, about one second of pulsing. The OnComplete
        // handlers then reset the overlay alpha to 0 and the icon scale to one, so a pulse never
        // leaves them changed.
        coinOverlay.DOFade(0.3f, 0.1f).SetLoops(10).OnComplete(() => 
        {
            coinOverlay.DOFade(0,0);
        });
        coinIcon.transform.DOScale(1.3f, 0.1f).SetLoops(10).OnComplete(() => 
        {
            coinIcon.transform.localScale = Vector3.one;
        });
    }    

    public override void OnPaymentsInitialized()
    {        
        // Fills the shop window's in-app prices once the payment system reports it is ready.
        subScreens.GetShopSubScreen().GetWindow.SetAllInappPrices();
    }

    IEnumerator OnPaymentsInitDelayed()
    {
        yield return new WaitForEndOfFrame();
    }

    public void OnSettingsClicked()
    {
        // Taken before the dialog opens; onSettingsChangeState compares against it when the dialog
        // closes.
        lang = DataController.PlayerData.GetLanguage();
        manager.dialogController.ShowSettings(onSettingsChangeState);
    }

    public void OnCoinsClicked()
    {
        // Returns early if the shop is already open, so the shop window is not closed and
        // reopened.
        if (subScreens.activeItem == SubScreenController.Item.Shop)
            return;
        
        // Closes the current sub-screen's window before the control panel switches to the shop.
        subScreens.GetActiveScreen.GetWindow.SetState(WindowController.State.Closed, false);
        subScreens.GetControlPanel.OnShopClicked();
    }

    public void OnLivesClicked()
    {
        ScenesManager.Instance.ShowBuyLivesDialog();
    }

    public void OnSpecialOfferClicked()
    {
        if (ScenesManager.startSpecialOfferNight)
        {
            ScenesManager.Instance.StartSpecialOfferNight();
            ScenesManager.startSpecialOfferNight = false;
        }
        subScreens.GetControlPanel.OnShopClicked();
    }

    public void OnLuckyWheelMenuClicked()
    {
        manager.analytics.TrackLuckyWheelOpened("From Menu");
        subScreens.GetControlPanel.OnShopClicked();
    }

    public void OnDarkThemeClicked()
    {
        tryNightThemePopup.SetActive(false);
        tryNightThemeBG.SetActive(false);

        // Completes any running slide first, so the button lands in its final spot before the
        // popups change.
        darkSwitchBtn.DOComplete();
        // Once the trial has ended without a purchase, a tap starts the night theme purchase and
        // returns without saving. OnPurchaseSuccess then enables and saves the theme.
        if (DataController.shopData.tryNightThemePassed == 1 && DataController.shopData.darkThemePurchased == 0 && !ScenesManager.tryNightThemeInProgress)
        {
            ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDnightTheme, "Shop");
            return;
        }
        else
        {
            // Otherwise darkThemeEnabled toggles between 0 and 1, and the menu theme reloads to
            // match.
            if (DataController.shopData.darkThemeEnabled == 0)
            {                
                DataController.shopData.darkThemeEnabled = 1;
                ScreenManager.Instance.darkThemeMenuController.ReloadTheme(true);
            }
            else
            {
                DataController.shopData.darkThemeEnabled = 0;
                ScreenManager.Instance.darkThemeMenuController.ReloadTheme(false);
            }
        }
        DataController.SavePlayer();
        ScenesManager.Instance.analytics.TrackNightTheme();
    }

    public void HideNightThemeButton()
    {
        darkSwitchBtn.DOComplete();
        // Hidden at local X -1.88, shown at 1.75 by ShowNightThemeButton. The settings button uses
        // the mirrored positions 1.88 and -1.
        darkSwitchBtn.DOLocalMoveX(-1.88f, 0.2f);
    }

    public void HideSettingsButton()
    {
        settingsButton.DOComplete();
        settingsButton.DOLocalMoveX(1.88f, 0.2f);
    }

    public void ShowSettingsButton(Action onComplete = null)
    {
        Debug.Log("Show night theme Purchased " + DataController.shopData.darkThemePurchased + " Prog " + ScenesManager.tryNightThemeInProgress + 
            " Pass " + (DataController.shopData.tryNightThemePassed == 1));
        if (subScreens.activeItem != SubScreenController.Item.Shop && subScreens.activeItem!=SubScreenController.Item.Pins)
        {
            // onComplete runs only when the slide-in starts. In the Shop or Pins sub-screen
            // nothing moves and the callback is never called.
            settingsButton.DOLocalMoveX(-1, 0.3f).OnComplete(() => { if (onComplete != null) onComplete(); });
        }
    }

    public void ShowNightThemeButton(Action onComplete = null)
    {
        Debug.Log("Show night theme Purchased " + DataController.shopData.darkThemePurchased + " Prog " + ScenesManager.tryNightThemeInProgress + 
            " Pass " + (DataController.shopData.tryNightThemePassed == 1));
        // Shown only after the theme is bought, while a trial runs, or once a trial has ended. The
        // last case lets the button offer the purchase via OnDarkThemeClicked.
        if (DataController.shopData.darkThemePurchased == 1 || ScenesManager.tryNightThemeInProgress || DataController.shopData.tryNightThemePassed == 1)
        {
            if (subScreens.activeItem != SubScreenController.Item.Shop && subScreens.activeItem!=SubScreenController.Item.Pins)
            {
                darkSwitchBtn.DOLocalMoveX(1.75f, 0.3f).OnComplete(() => { if (onComplete != null) onComplete(); });
            }
        }
    }

    public void ShowSpecialOfferButton(int specialOfferId)
    {
        Debug.Log("Show special button offer: " + specialOfferId + " " + ShopWindow.specialOffer);
        
        // In the Shop or Pins sub-screen the button is always pushed down, whatever the offer
        // state.
        if(subScreens.activeItem==SubScreenController.Item.Shop || subScreens.activeItem == SubScreenController.Item.Pins)
        {
            HideSpecialOfferButton();
        }
        else if(ShopWindow.specialOffer && DataController.shopData.specialOfferCurrentStartTime!=0)
        {
            // The offer and the wheel share the raised Y of 4.05, so the wheel is lowered first.
            // When the offer countdown ends, its callback hides the offer button, and
            // HideSpecialOfferButton may then bring the wheel back.
            HideLuckyWheelButton();
            crazyOfferBtn.onCompleteExternal = (() => 
            {
                HideSpecialOfferButton(); 
            });
            crazyOfferBtn.StartCountDownCoroutine(specialOfferId);
            crazyOfferBtn.transform.DOLocalMoveY(4.05f, 0.3f);
            StartCoroutine(LittleDelay());
        }
    }

    IEnumerator LittleDelay()
    {
        // Polls each frame until the shop's special-offer content is active in the hierarchy,
        // because ShowSpecialItem needs it shown.
        while (!subScreens.GetScreenShop.GetWindow.contentSpecialOffer.activeInHierarchy)
        {
            yield return new WaitForEndOfFrame();
        }
        // The index from SpecialOfferToShowInGame is offset by 3 before the cast. An index of 0
        // selects the enum value 3.
        subScreens.GetScreenShop.GetWindow.ShowSpecialItem((ShopWindow.SpecialItem)(DataController.SpecialOfferToShowInGame() + 3));
    }

    public void HideSpecialOfferButton()
    {
        Debug.Log("Hide special offer button");
        // Both tweens are completed so a half-finished offer or wheel slide cannot clash with the
        // moves started here.
        crazyOfferBtn.transform.DOComplete();
        luckyWheelButton.DOComplete();
        // After the offer button is down, the wheel takes its place only when no shop trip is
        // pending, internet is on, the wheel is allowed and the shop is not open.
        crazyOfferBtn.transform.DOLocalMoveY(1.32f, 0.2f).OnStepComplete(() =>
        {
            if(!GO_TO_SHOP && NetworkTools.i.INTERNET && ShopWindow.CanShowLuckyWheel() && subScreens.activeItem != SubScreenController.Item.Shop)
                ShowLuckyWheelButton();
        });        
    }

    public void ShowLuckyWheelButton()
    {
        Debug.Log("Try Show lucky wheel" + subScreens.activeItem);
        if (subScreens.activeItem == SubScreenController.Item.Shop || subScreens.activeItem == SubScreenController.Item.Pins)
        {
            HideLuckyWheelButton();
        }
        else if (!ShopWindow.specialOffer)
        {
            Debug.Log("Show lucky wheel");
            luckyWheelButton.DOLocalMoveY(4.05f, 0.3f);
        }
    }

    public void HideLuckyWheelButton()
    {
        Debug.Log("Hide lucky wheel");
        // Jumps any running wheel tween to its end before lowering, so a show still in progress
        // does not finish above the lowered spot.
        luckyWheelButton.DOComplete();
        luckyWheelButton.DOLocalMoveY(1.32f, 0.2f);
    }

   

    private void onSettingsChangeState(BaseDialog.ResultState result)
    {
        // For the Dialog, Instructions and About results, a text dialog is shown, and closing it
        // reopens settings with this same handler. The user returns to settings until the dialog
        // ends with another result.
        if (result == BaseDialog.ResultState.Dialog)
        {
            ScreenManager.Instance.dialogController.ShowText((state) =>
            {
                manager.dialogController.ShowSettings(onSettingsChangeState, BaseDialog.ResultState.Negative);
            }, BaseDialog.ResultState.Negative,
            LanguageManager.Instance.GetTextValue("Dialog.Error"),
            LanguageManager.Instance.GetTextValue("Dialog.Login.Error"));
        }
        else if (result == BaseDialog.ResultState.Instructions)
        {
            ScreenManager.Instance.dialogController.ShowText((state) =>
            {
                manager.dialogController.ShowSettings(onSettingsChangeState, BaseDialog.ResultState.Negative);
            }, BaseDialog.ResultState.Negative,
            LanguageManager.Instance.GetTextValue("Menu.Instructions"),
            LanguageManager.Instance.GetTextValue("Text.Instructions"));
        }
        else if (result == BaseDialog.ResultState.About)
        {
            ScreenManager.Instance.dialogController.ShowText((state) =>
            {
                manager.dialogController.ShowSettings(onSettingsChangeState, BaseDialog.ResultState.Negative);
            }, BaseDialog.ResultState.Negative,
            LanguageManager.Instance.GetTextValue("Menu.About"),
            Util.GetCreditsText());
        }
        else
        {
            // Any other result closes settings. The screen is rebuilt only if the language differs
            // from the one saved in OnSettingsClicked.
            if (DataController.PlayerData.GetLanguage() != lang)
                manager.RefreshScreen();
        }
    }

    public override void OnRewardedVideoFinished()
    {
        base.OnRewardedVideoFinished();

        Debug.Log("Rewarded video finished :: Screen Main");

        // A reward for the buy-lives dialog goes to that dialog. Every other reward is passed to
        // the sub-screens.
        if (manager.dialogController.currDialog == DialogController.DialogType.BuyLives)
        {
            Debug.Log("Add lives after video");
            manager.dialogController.GetLivesDialog.OnLivesAdCompleted();
        }
        else
        {
            subScreens.OnRewardedVideoFinished();
        }
    }

    public override void OnRewardedVideoUnFinished()
    {
        base.OnRewardedVideoUnFinished();
        subScreens.OnRewardedVideoUnFinished();
    }

    public override void OnPurchaseSuccess(string product)
    {
        Debug.Log("OnPurchaseSuccess: " + product);
        if (product == IAPurchaser.productIDunlimitedLives)
        {
            manager.dialogController.GetLivesDialog.OnLivesInappCompleted();
        }
        else if (product == IAPurchaser.productIDRemoveAds)
        {
            if (ScenesManager.Instance.analytics != null)
            {
                ScenesManager.Instance.analytics.TrackRemoveAds("Shop");
                ScenesManager.Instance.analytics.TrackRemoveAdsCompleted("Shop");
            }
            AdsController.Instance.DestroyAds();
            DataController.PlayerData.SetRemoveAds();
        }

        // Each coin pack follows one pattern: animate with sound when the menu is active (a
        // coroutine needs an active object), otherwise add the coins at once. Amounts are 1500,
        // 8500 and 25000.
        if (product == IAPurchaser.productIDcoins1)
        {
            if (gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlayCoinSounds(0.9f, 0);
                StartCoroutine(AddCoinsAnimation(1500, 0.5f));
            }
            else
            {
                DataController.shopData.coins += 1500;
            }
        }
        if (product == IAPurchaser.productIDcoins2)
        {
            if (gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlayCoinSounds(0.9f, 0);
                StartCoroutine(AddCoinsAnimation(8500, 0.6f));
            }
            else
            {
                DataController.shopData.coins += 8500;
            }

        }
        if (product == IAPurchaser.productIDcoins3)
        {
            if (gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlayCoinSounds(0.9f, 0);
                StartCoroutine(AddCoinsAnimation(25000, 0.75f));
            }
            else
            {
                DataController.shopData.coins += 25000;
            }
        }
        if (product == IAPurchaser.productIDnightTheme)
        {
            // Ends a running trial before marking the theme bought and enabled, so the trial
            // coroutine and countdown label cannot override the purchase.
            ScenesManager.Instance.StopNightThemeCoroutine();
            ScreenManager.Instance.GetMainScreen.tryNightThemeCountDownText.transform.parent.gameObject.SetActive(false);
            ScenesManager.tryNightThemeInProgress = false;
            DataController.shopData.darkThemePurchased = 1;
            DataController.shopData.darkThemeEnabled = 1;
            ScreenManager.Instance.darkThemeMenuController.ReloadTheme(true);
            DataController.shopData.tryNightThemePassed = 1;
            ShowNightThemeButton();
            subScreens.GetScreenShop.GetWindow.DisableNightThemeButton();
        }

        // Any of the five offer products grants 13000 coins, removes ads and unlocks the night
        // theme like the block above. It then clears specialOffer before swapping the offer button
        // for the wheel, because ShowLuckyWheelButton is blocked while the flag is set.
        if(product == IAPurchaser.productIDspecialOffer0 || product == IAPurchaser.productIDspecialOffer1 ||
           product == IAPurchaser.productIDspecialOffer2 || product == IAPurchaser.productIDspecialOffer3 ||
           product == IAPurchaser.productIDspecialOffer4)
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(AddCoinsAnimation(13000, 0.3f));
                SoundManager.Instance.PlayCoinSounds(0.9f, 0);
            }
            else
            {
                DataController.shopData.coins += 13000;
            }            
            AdsController.Instance.DestroyAds();
            DataController.PlayerData.SetRemoveAds();
            ScenesManager.Instance.StopNightThemeCoroutine();
            ScreenManager.Instance.GetMainScreen.tryNightThemeCountDownText.transform.parent.gameObject.SetActive(false);
            ScenesManager.tryNightThemeInProgress = false;
            DataController.shopData.darkThemePurchased = 1;
            DataController.shopData.darkThemeEnabled = 1;
            ScreenManager.Instance.darkThemeMenuController.ReloadTheme(true);
            DataController.shopData.tryNightThemePassed = 1;
            DataController.shopData.specialOfferPurchased = 1;
            ShopWindow.specialOffer = false;
            HideSpecialOfferButton();
            ShowLuckyWheelButton();
            ShowNightThemeButton();
            subScreens.GetScreenShop.GetWindow.DisableRemoveAdsButton();
            subScreens.GetScreenShop.GetWindow.DisableNightThemeButton();
        }

        // Refreshes and saves at once. A running AddCoinsAnimation keeps counting up and saves
        // again when it ends.
        ReloadCoinsAndLivesIndicator();
        DataController.SavePlayer();

        // Each sub-screen gets the product too, after the main screen has applied it.
        if (subScreens.GetActiveScreen != null)
        {
            subScreens.GetActiveScreen.OnPurchaseSuccess(product);
        }
    }
}
