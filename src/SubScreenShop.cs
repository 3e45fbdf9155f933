/*
 * Handles the shop sub screen. Buttons start in-app purchases, a rewarded video or the lucky
 * wheel. Callbacks from purchases and ads play coin effects and switch the ShopWindow's special
 * item. Input handlers return early while sub screens scroll, and OnSpecialOfferClicked and
 * buyItem also return while IAPurchaser is not initialized. OnPurchaseSuccess matches the product
 * ID to place the coin particles, and special offers then pick the next special item. Rewarded
 * video results go to the lucky wheel when it is the current dialog and otherwise grant coins.
 */
using UnityEngine;

public class SubScreenShop : SubScreen
{
    /// <summary>
    /// Typed view of the inherited window; the cast throws if the window is not a ShopWindow.
    /// </summary>
    public new ShopWindow GetWindow { get { return (ShopWindow)window; } }

    #region SubScreen functions
    public override void Init(Vector2 startPosition, ScreenManager manager)
    {
        base.Init(startPosition, manager);
        InitNotification();
    }

    public override void InitNotification()
    {
        // The shop never shows a notification badge.
        controlItem.SetNotification(false);
    }
    

    public override void OnBackPressed()
    {
        ScreenManager.Instance.QuitApp();
    }
    #endregion

    #region Input

    public void OnPlayClicked()
    {
        if (SubScreenController.IsScrolling) return;
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
    }

    public void OnLuckySpinClicked()
    {
        if (SubScreenController.IsScrolling) return;
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
        // The music switches to the wheel track before the dialog opens.
        SoundManager.Instance.SwitchToWheelMusic();
        manager.analytics.TrackLuckyWheelOpened("From Shop");
        //Lucky wheel
        manager.dialogController.ShowLuckyWheel(delegate (BaseDialog.ResultState result) 
        {
            // The close callback runs for any result: it records the current time as the last
            // rotation and saves. When no special offer is active, the shop then shows the
            // no-free-spins item.
            LuckyWheelDialog.WHEEL_VISIBLE = false;
            Debug.Log("Save lucky wheel time");
            DataController.shopData.lastLuckyWheelRotationTime = DataController.CurrentTimeMillis;
            DataController.SavePlayer();
            if (!ShopWindow.specialOffer)
                ((ShopWindow)window).ShowSpecialItem(ShopWindow.SpecialItem.NO_FREE_SPINS);
        });
    }

    public void OnDarkThemeClicked()
    {
        if (SubScreenController.IsScrolling) return;
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
        ScenesManager.Instance.inappController.BuyProductID( IAPurchaser.productIDnightTheme, "Shop");
    }

    public void OnSpecialOfferClicked()
    {
        if (SubScreenController.IsScrolling) return;
        // Without an initialized purchaser the click is dropped, including its sound.
        if (!IAPurchaser.IsInitialized()) return;
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
        // Each BONUS item maps to one offer product; any other item, such as the free-spin states,
        // starts no purchase.
        switch (((ShopWindow)window).selectedSpecialItem)
        {
            case ShopWindow.SpecialItem.BONUS_1:
                ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDspecialOffer0, "Shop");
                break;
            case ShopWindow.SpecialItem.BONUS_2:
                ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDspecialOffer1, "Shop");
                break;
            case ShopWindow.SpecialItem.BONUS_3:
                ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDspecialOffer2, "Shop");
                break;
            case ShopWindow.SpecialItem.BONUS_4:
                ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDspecialOffer3, "Shop");
                break;
            case ShopWindow.SpecialItem.BONUS_SPECIAL:
                ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDspecialOffer4, "Shop");
                break;
        }
    }

    /// <summary>
    /// Index 0 shows a rewarded video, 1 removes ads and 2 to 4 buy the coin packs; any other value
    /// buys nothing. The coin and lives indicator reloads after the switch whichever case ran.
    /// </summary>
    void buyItem(int i)
    {
        if (SubScreenController.IsScrolling) return;
        if (!IAPurchaser.IsInitialized()) return;
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
        
        switch (i)
        {
            //Free coins
            case 0:
                AdsController.Instance.ShowRewardedVideo();
                break;
            //Remove ads
            case 1:
                ScenesManager.Instance.inappController.BuyProductID( IAPurchaser.productIDRemoveAds, "Shop");
                break;
            //Some mall amount of coins
            case 2:
                ScenesManager.Instance.inappController.BuyProductID( IAPurchaser.productIDcoins1, "Shop");
                break;
            case 3:
                ScenesManager.Instance.inappController.BuyProductID( IAPurchaser.productIDcoins2, "Shop");
                break;
            case 4:
                ScenesManager.Instance.inappController.BuyProductID( IAPurchaser.productIDcoins3, "Shop");
                break;
        }
        ScreenManager.Instance.GetMainScreen.ReloadCoinsAndLivesIndicator();
    }

    /// <summary>
    /// Each button handler forwards a fixed index to buyItem.
    /// </summary>
    public void OnItem0Clicked()
    {
        buyItem(0);
    }
    public void OnItem1Clicked()
    {
        buyItem(1);
    }
    public void OnItem2Clicked()
    {
        buyItem(2);
    }
    public void OnItem3Clicked()
    {
        buyItem(3);
    }
    public void OnItem4Clicked() 
    {
        buyItem(4);
    }

    #endregion

    #region Functionality
    public override void OnSetActive()
    {
        base.OnSetActive();
        manager.mainScreenItem = SubScreenController.Item.Shop;
        window.SetState(WindowController.State.Opened, true);
    }

    /// <summary>
    /// Coin-pack particles start at the price label of the pack bought and end at the main screen
    /// coin icon; unmatched products get no effect here.
    /// </summary>
    public override void OnPurchaseSuccess(string product)
    {
        ShopWindow sw = (ShopWindow)window;
        if (product == IAPurchaser.productIDcoins1)
        {
            sw.winCoinParticles.StartParticleAttraction(sw.coins1price.transform.position, manager.GetMainScreen.coinIcon.transform.position);
        }
        else if (product == IAPurchaser.productIDcoins2)
        {
            sw.winCoinParticles.StartParticleAttraction(sw.coins2price.transform.position, manager.GetMainScreen.coinIcon.transform.position);
        }
        else if (product == IAPurchaser.productIDcoins3)
        {
            sw.winCoinParticles.StartParticleAttraction(sw.coins3price.transform.position, manager.GetMainScreen.coinIcon.transform.position);
        }
        else if (product == IAPurchaser.productIDspecialOffer0 || product == IAPurchaser.productIDspecialOffer1
            || product == IAPurchaser.productIDspecialOffer2 || product == IAPurchaser.productIDspecialOffer3
            || product == IAPurchaser.productIDspecialOffer4)
        {
            sw.winCoinParticles.StartParticleAttraction(sw.crazyOfferNewPrice.transform.position, manager.GetMainScreen.coinIcon.transform.position);
            // After a special offer purchase, the panel moves on: NO_INTERNET when offline,
            // FREE_SPINS if the wheel can be shown, else NO_FREE_SPINS.
            if (!NetworkTools.i.INTERNET)
            {
                ((ShopWindow)window).ShowSpecialItem(ShopWindow.SpecialItem.NO_INTERNET);
            }
            else if (ShopWindow.CanShowLuckyWheel())
            {
                ((ShopWindow)window).ShowSpecialItem(ShopWindow.SpecialItem.FREE_SPINS);
            }
            else
            {
                ((ShopWindow)window).ShowSpecialItem(ShopWindow.SpecialItem.NO_FREE_SPINS);
            }
        }
    }

    public override void OnRewardedVideoFinished()
    {
        // The same callback serves the wheel's second try and the shop's free coins, told apart by
        // the current dialog.
        if(manager.dialogController.currDialog == DialogController.DialogType.LuckyWheel)
        {
            manager.analytics.TrackVideoLuckyWheel();
            ((LuckyWheelDialog)manager.dialogController.GetCurrentDialog).luckyWheelController.SecondTry();
        }
        else
        {
            ShopWindow sw = (ShopWindow)window;
            Debug.Log("Rewarded coins finished");
            SoundManager.Instance.PlayCoinSounds(0.9f);
            // Grants 150 coins through the main screen animation, so the active screen must be
            // ScreenMain.
            StartCoroutine(((ScreenMain)ScreenManager.Instance.activeScreenObject).AddCoinsAnimation(150));
            sw.winCoinParticles.StartParticleAttraction(sw.watchForCoinsValue.transform.position, manager.GetMainScreen.coinIcon.transform.position);
            manager.analytics.TrackVideo_AddCoinsShop();
        }
        ((ScreenMain)ScreenManager.Instance.activeScreenObject).ReloadCoinsAndLivesIndicator();
    }

    /// <summary>
    /// An unfinished video closes the wheel dialog if it is open; otherwise nothing happens.
    /// </summary>
    public override void OnRewardedVideoUnfinished()
    {
        if (manager.dialogController.currDialog == DialogController.DialogType.LuckyWheel)
        {
            ((LuckyWheelDialog)manager.dialogController.GetCurrentDialog).OnCloseDialogPressed();
        }
    }
    #endregion
}
