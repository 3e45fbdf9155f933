/*
 * Runs the shop window. When opening finishes, it loads store prices, shows the shop content and
 * lets ShowSpecialItem choose one of four header panels: free spins, spins countdown, timed
 * special offer or no internet. The static specialOffer flag gives the offer panel priority.
 * Countdown completions and internet on/off events re-run that choice, and CanShowLuckyWheel
 * decides between free spins and the countdown. Night-theme and remove-ads buttons are dimmed once
 * owned. Opening also hides four main-screen buttons, and hiding an opened window turns the shop
 * content off again.
 */
using System;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class ShopWindow : WindowController
{
    /// <summary>
    /// Static, so every ShopWindow shares it. While it is true, the handlers in Awake keep the
    /// offer panel instead of picking spins, countdown or no-internet panels. Here, only the offer
    /// countdown's completion sets it back to false.
    /// </summary>
    public static bool specialOffer = false;

    /// <summary>
    /// Order matters. BONUS_1 to BONUS_SPECIAL are consecutive, so Awake finds an offer as BONUS_1
    /// plus an offset, and an offset of 2 gives BONUS_3.
    /// </summary>
    public enum SpecialItem
    {
        NO_INTERNET,
        NO_FREE_SPINS,
        FREE_SPINS,
        BONUS_1,
        BONUS_2,
        BONUS_3,
        BONUS_4,
        BONUS_SPECIAL
    }
    
    public GameObject shopContent;

    public GameObject contentShopSpins;

    public GameObject contentShopNoSpins;

    public GameObject contentSpecialOffer;

    public GameObject contentNoInternet;
    
    public TMPro.TextMeshPro coins1price;

    public TMPro.TextMeshPro coins2price;

    public TMPro.TextMeshPro coins3price;

    public TMPro.TextMeshPro nightThemePrice;
    
    public TMPro.TextMeshPro noAdsPrice;
    
    public TMPro.TextMeshPro crazyOfferPrice;
    
    public TMPro.TextMeshPro crazyOfferNewPrice;
    
    public TMPro.TextMeshPro watchForCoinsValue;

    public ParticleAttractor winCoinParticles;

    public tk2dSlicedSprite removeAdsSprite;

    public tk2dSprite removeAdsNoAdsIcon;

    public TMPro.TextMeshPro removeAdsText;

    public TMPro.TextMeshPro removeAdsPrice;

    public tk2dSlicedSprite buyNightThemeSprite;

    public TMPro.TextMeshPro buyNightThemeText;

    public TMPro.TextMeshPro buyNightThemePrice;

    /// <summary>
    /// Holds the last value passed to ShowSpecialItem, set even when no case in its switch matches.
    /// </summary>
    public ShopWindow.SpecialItem selectedSpecialItem;


    void Awake()
    {
        Debug.Log("AWAKE SHOW WINDOW");
        // When the spins countdown ends and the device is online, free spins appear without asking
        // CanShowLuckyWheel again. Nothing happens while a special offer is active.
        contentShopNoSpins.GetComponent<CountdownAnimation>().onCompleteExternal = () =>
        {
            if (!specialOffer)
            {
                if(NetworkTools.i.INTERNET)
                    ShowSpecialItem(SpecialItem.FREE_SPINS);
                else
                {
                    ShowSpecialItem(SpecialItem.NO_INTERNET);
                }
            }
        };
        
        // Plain assignment replaces any handlers already on onOpenFinished rather than adding to
        // them.
        onOpenFinished = () =>
        {
            SetAllInappPrices();
            
            shopContent.SetActive(true);

            if (!specialOffer)
            {
                if (!NetworkTools.i.INTERNET)
                    ShowSpecialItem(SpecialItem.NO_INTERNET);
                else
                {
                    //free spins
                    if (CanShowLuckyWheel())
                        ShowSpecialItem(SpecialItem.FREE_SPINS);
                    else
                        ShowSpecialItem(SpecialItem.NO_FREE_SPINS);
                }
            }
            else
            {
                // Offsets 0 to 4 give BONUS_1 to BONUS_SPECIAL, and -1 would give FREE_SPINS.
                // Offsets above 4 match no case in ShowSpecialItem, so all panels stay hidden.
                ShowSpecialItem(SpecialItem.BONUS_1 + DataController.SpecialOfferToShowInGame());
            }

            if (DataController.shopData.darkThemePurchased == 1)
            {
                DisableNightThemeButton();
            }
            else
            {
                EnableNightThemeButton();
            }

            if (DataController.PlayerData.IsAdsRemoved())
            {
                DisableRemoveAdsButton();
            }
            else
            {
                EnableRemoveAdsButton();
            }
            
        };
        
        // Clears the static flag before choosing, so this and every later handler treats the offer
        // as over.
        contentSpecialOffer.GetComponent<CountdownAnimation>().onCompleteExternal = () =>
        {
            specialOffer = false;
            
            if(!NetworkTools.i.INTERNET)
                ShowSpecialItem(SpecialItem.NO_INTERNET);
            else
            {
                //free spins
                if (CanShowLuckyWheel())
                    ShowSpecialItem(SpecialItem.FREE_SPINS);
                else
                    ShowSpecialItem(SpecialItem.NO_FREE_SPINS);
            }
        };

        // Stays inactive from Awake until onOpenFinished turns it on; HideStateData turns it off
        // again.
        shopContent.SetActive(false);
        
        // Fires whichever sub-screen is active, unlike the enabled handler below, which acts only
        // while the Shop sub-screen is shown.
        NetworkTools.i.onInternetDisabled += () =>
        {
            if (!specialOffer)
                ShowSpecialItem(SpecialItem.NO_INTERNET);
        };

        NetworkTools.i.onInternetEnabled += () =>
        {
            // If another sub-screen is active, the no-internet panel stays until the next open
            // chooses again.
            if (ScreenManager.Instance.GetMainScreen.subScreens.activeItem == SubScreenController.Item.Shop)
            {
                if (!specialOffer)
                {
                    //spins
                    if (CanShowLuckyWheel())
                        ShowSpecialItem(SpecialItem.FREE_SPINS);
                    else
                    {
                        ShowSpecialItem(SpecialItem.NO_FREE_SPINS);
                    }
                }
            }
        };
    }

    public void DisableRemoveAdsButton()
    {
        // Keeps each colour's RGB and lowers alpha to 0.65 to dim the button;
        // EnableRemoveAdsButton restores alpha 1.
        removeAdsSprite.color = new Color(removeAdsSprite.color.r, removeAdsSprite.color.g, removeAdsSprite.color.b, 0.65f);
        removeAdsNoAdsIcon.color = new Color(removeAdsNoAdsIcon.color.r, removeAdsNoAdsIcon.color.g, removeAdsNoAdsIcon.color.b, 0.65f);
        removeAdsText.color = new Color(removeAdsText.color.r, removeAdsText.color.g, removeAdsText.color.b, 0.65f);
        removeAdsPrice.color = new Color(removeAdsPrice.color.r, removeAdsPrice.color.g, removeAdsPrice.color.b, 0.65f);
    }

    public void EnableRemoveAdsButton()
    {
        removeAdsSprite.color = new Color(removeAdsSprite.color.r, removeAdsSprite.color.g, removeAdsSprite.color.b, 1f);
        removeAdsNoAdsIcon.color = new Color(removeAdsNoAdsIcon.color.r, removeAdsNoAdsIcon.color.g, removeAdsNoAdsIcon.color.b, 1f);
        removeAdsText.color = new Color(removeAdsText.color.r, removeAdsText.color.g, removeAdsText.color.b, 1f);
        removeAdsPrice.color = new Color(removeAdsPrice.color.r, removeAdsPrice.color.g, removeAdsPrice.color.b, 1f);
    }
    
    public void DisableNightThemeButton()
    {
        // Same dimming as the remove-ads button, used when darkThemePurchased equals 1.
        buyNightThemeSprite.color = new Color(buyNightThemeSprite.color.r, buyNightThemeSprite.color.g, buyNightThemeSprite.color.b, 0.65f);
        buyNightThemeText.color = new Color(buyNightThemeText.color.r, buyNightThemeText.color.g, buyNightThemeText.color.b, 0.65f);
        buyNightThemePrice.color = new Color(buyNightThemePrice.color.r, buyNightThemePrice.color.g, buyNightThemePrice.color.b, 0.65f);
    }

    public void EnableNightThemeButton()
    {
        buyNightThemeSprite.color = new Color(buyNightThemeSprite.color.r, buyNightThemeSprite.color.g, buyNightThemeSprite.color.b, 1f);
        buyNightThemeText.color = new Color(buyNightThemeText.color.r, buyNightThemeText.color.g, buyNightThemeText.color.b, 1f);
        buyNightThemePrice.color = new Color(buyNightThemePrice.color.r, buyNightThemePrice.color.g, buyNightThemePrice.color.b, 1f);
    }

    private void ReloadFont(TMPro.TextMeshPro text)
    {
        // Swaps both the font asset and its shared material from FontManager so the two match.
        text.font = FontManager.Instance.fontChina;
        text.fontSharedMaterial = FontManager.Instance.defaultMaterialChina;
    }
    
    public void SetAllInappPrices()
    {
        // Reloads fonts on all seven labels, including the two offer labels whose text is written
        // in ShowSpecialItem.
        ReloadFont(coins1price);
        ReloadFont(coins2price);
        ReloadFont(coins3price);
        ReloadFont(nightThemePrice);
        ReloadFont(noAdsPrice);
        ReloadFont(crazyOfferPrice);
        ReloadFont(crazyOfferNewPrice);
        
        // The string from GetPrice goes straight into the label, so IAPurchaser alone decides the
        // price formatting.
        coins1price.text = IAPurchaser.GetPrice(IAPurchaser.productIDcoins1);
        coins2price.text = IAPurchaser.GetPrice(IAPurchaser.productIDcoins2);
        coins3price.text = IAPurchaser.GetPrice(IAPurchaser.productIDcoins3);
        nightThemePrice.text = IAPurchaser.GetPrice(IAPurchaser.productIDnightTheme);
        noAdsPrice.text = IAPurchaser.GetPrice(IAPurchaser.productIDRemoveAds);
        
        Debug.LogError(IAPurchaser.GetPrice(IAPurchaser.productIDcoins3));
    }

    public void SetLuckyWheel(bool enabled)
    {
        // Unlike DisableAll, this leaves the no-internet panel as it is.
        contentSpecialOffer.SetActive(false);
        contentShopNoSpins.SetActive(!enabled);
        contentShopSpins.SetActive(enabled);
    }

    protected override void InitStateData(State currState)
    {
        if (currState == State.Closed)
        {
            
        }
        else
        {
            // Children 0, 1 and 2 of the offer panel each need a TextMeshPro. Otherwise
            // GetComponent returns null and setting text throws.
            contentSpecialOffer.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text = "-13 000";
            // Looks up localized names on each open, so a language change shows the next time the
            // window opens.
            contentSpecialOffer.transform.GetChild(1).GetComponent<TMPro.TextMeshPro>().text = "-" + LanguageManager.Instance.GetTextValue("Button.RemoveAds");
            contentSpecialOffer.transform.GetChild(2).GetComponent<TMPro.TextMeshPro>().text = "-" + LanguageManager.Instance.GetTextValue("Menu.NightTheme");
            
            // The casts expect the active screen to be a ScreenMain; any other type throws
            // InvalidCastException.
            Debug.Log("OPENED");
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideLuckyWheelButton();
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideSpecialOfferButton();
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideNightThemeButton();
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideSettingsButton();
        }
    }

    protected override void HideStateData(State currState)
    {
        if (currState == State.Opened)
        {
            // Only an opened window hides its content here; onOpenFinished turns it back on.
            shopContent.SetActive(false);
        }
    }

    public void ShowSpecialItem(SpecialItem specialItem)
    {
        // Clears all four panels first, so at most one is visible after the switch.
        DisableAll();

        selectedSpecialItem = specialItem;

        switch (specialItem)
        {
            case SpecialItem.BONUS_1:
                crazyOfferNewPrice.text = IAPurchaser.GetPrice(IAPurchaser.productIDspecialOffer0);
                
                contentSpecialOffer.SetActive(true);
                // Each offer gets its own countdown index and price product: BONUS_1 uses 0 and
                // productIDspecialOffer0, up to BONUS_SPECIAL with 4 and productIDspecialOffer4.
                contentSpecialOffer.GetComponent<CountdownAnimation>().StartCountDownCoroutine(0);
                break;
            case SpecialItem.BONUS_2:
                crazyOfferNewPrice.text = IAPurchaser.GetPrice(IAPurchaser.productIDspecialOffer1);
                
                contentSpecialOffer.SetActive(true);
                contentSpecialOffer.GetComponent<CountdownAnimation>().StartCountDownCoroutine(1);
                break;
            case SpecialItem.BONUS_3:
                crazyOfferNewPrice.text = IAPurchaser.GetPrice(IAPurchaser.productIDspecialOffer2);
                
                contentSpecialOffer.SetActive(true);
                contentSpecialOffer.GetComponent<CountdownAnimation>().StartCountDownCoroutine(2);
                break;
            case SpecialItem.BONUS_4:
                crazyOfferNewPrice.text = IAPurchaser.GetPrice(IAPurchaser.productIDspecialOffer3);
                
                contentSpecialOffer.SetActive(true);
                contentSpecialOffer.GetComponent<CountdownAnimation>().StartCountDownCoroutine(3);
                break;
            case SpecialItem.BONUS_SPECIAL:
                crazyOfferNewPrice.text = IAPurchaser.GetPrice(IAPurchaser.productIDspecialOffer4);
                
                contentSpecialOffer.SetActive(true);
                contentSpecialOffer.GetComponent<CountdownAnimation>().StartCountDownCoroutine(4);
                break;
        

            case SpecialItem.FREE_SPINS:
                contentShopSpins.SetActive(true);
                break;
            case SpecialItem.NO_FREE_SPINS:
                contentShopNoSpins.SetActive(true);
                // Passes -1 for the spins countdown. Its completion callback is wired in Awake.
                contentShopNoSpins.GetComponent<CountdownAnimation>().StartCountDownCoroutine(-1);
                break;
            case SpecialItem.NO_INTERNET:
                contentNoInternet.SetActive(true);
                break;
        }
        
        
        // Runs for every item, not just offers. For other items it reads whatever text
        // crazyOfferNewPrice still holds from the last offer shown, and the currency prefix of
        // that text selects a fixed old price.
        if (crazyOfferNewPrice.text.StartsWith("€"))
        {
            crazyOfferPrice.text = "€8.99";
        }
        else if (crazyOfferNewPrice.text.StartsWith("$"))
        {
            crazyOfferPrice.text = "$8.99";
        }
        else
        {
            // The old price sums the remove-ads price twice and half the coins3 price. For
            // example, 2.5 and 10 give 2.5 + 5 + 2.5 = 10.
            float oldValuef = IAPurchaser.GetPriceFloat(IAPurchaser.productIDRemoveAds) + IAPurchaser.GetPriceFloat(IAPurchaser.productIDcoins3) / 2 + IAPurchaser.GetPriceFloat(IAPurchaser.productIDRemoveAds);
            
            string oldValue = oldValuef.ToString();
            try
            {
                // Joins the sum's integer part to the remove-ads price's decimal digits. With the
                // numbers above, "10" and "5" make "10.5".
                string rightPartOldValue = IAPurchaser.GetPriceFloat(IAPurchaser.productIDRemoveAds).ToString().Split('.')[1];
                crazyOfferPrice.text = oldValue.Split('.')[0] + "." + rightPartOldValue;
            }
            catch (IndexOutOfRangeException)
            {
                // Float ToString uses the current culture. With a comma separator or a
                // whole-number remove-ads price, Split gives one part, index 1 throws, and the
                // unformatted sum is shown instead.
                crazyOfferPrice.text = oldValue;
            }
        }
        
    }

    private void DisableAll()
    {
        contentShopSpins.SetActive(false);
        contentShopNoSpins.SetActive(false);
        contentSpecialOffer.SetActive(false);
        contentNoInternet.SetActive(false);
    }

    public static bool CanShowLuckyWheel()
    {
        // This is 23:59:59 of the current local day.
        DateTime endOfDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, DateTimeKind.Local);

        // Measures the gap from today's 23:59:59, not from now, and waits only if it is strictly
        // below the delta. If the delta were one day, a rotation at 10:00 today lies about 14
        // hours before the end of day, so it waits.
        bool shouldWait = (DataController.GetMillisFromDateTime(endOfDay) - DataController.shopData.lastLuckyWheelRotationTime) < GameConfig.LUCKY_WHEEL_DELTA_TIME_MSEC;
        
        Debug.Log("CanShowLuckyWheel :: Should Wait: " + shouldWait + 
                  " Time: " + DataController.GetMillisFromDateTime(endOfDay) + 
                  " Rotation time: " + DataController.shopData.lastLuckyWheelRotationTime);
        
        if (!shouldWait) 
            return true;
        
        // While waiting, it returns true only once CurrentTimeMillis is past the end-of-day millis
        // computed above.
        return (DataController.GetMillisFromDateTime(endOfDay) - DataController.CurrentTimeMillis) < 0;
    }

}
