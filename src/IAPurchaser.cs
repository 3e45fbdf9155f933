/*
 * Links Unity IAP with a store-service login and turns completed purchases into
 * ScreenManager.OnPurchaseCompleted calls. Init starts the store service, and once that is ready
 * the listener asks ScenesManager's inappController to register the product catalog and start
 * Unity IAP. When Unity IAP is ready, the controller and extension provider are stored in static
 * fields shared by every instance, and IsInitialized checks them before any buy or price lookup.
 * Purchases run from BuyProductID through the store into ProcessPurchase or OnPurchaseFailed, and
 * then UnlockItem passes the matching product id to the screen manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using AppStoresSupport;
using UnityEngine.Store;

public class IAPurchaser : MonoBehaviour, IStoreListener
{
    public static IStoreController storeController;
    public static IExtensionProvider m_StoreExtensionProvider;

    [SerializeField]
    private ScreenManager scrMan;

    /// <summary>
    /// Falls back to ScreenManager.Instance whenever no reference was set in the inspector, and
    /// stores the result so the lookup happens only once.
    /// </summary>
    public ScreenManager manager 
    {
	    get 
	    {
	        if (scrMan == null) 
	        {
	            scrMan = ScreenManager.Instance;
	        }
	        return scrMan;
	    }
	    set 
	    {
	        scrMan = value;
	    }
	}

    /// <summary>
    /// The place passed to the last BuyProductID call; removeAdsAction reports it.
    /// </summary>
    private string place;

    public static bool XIAOMI_LOGIN = false;
    private XiaomiLoginListener loginListener;

    public static string productIDRemoveAds = "remove_ads";

    public static string productIDcoins1 = "crazy.aa.coins.1";
    public static string productIDcoins3 = "aa.game.coins.3";
    public static string productIDcoins2 = "aa.crazy.coins.2";

    public static string productIDnightTheme = "aa.night";

    public static string productIDspecialOffer0 = "aa.crazy.offer1";
    public static string productIDspecialOffer1 = "crazy.aa.offer.2";
    public static string productIDspecialOffer2 = "color.pin.offer.3";
    public static string productIDspecialOffer3 = "aa.game.offer.4"; 
    public static string productIDspecialOffer4 = "aa.crazy.game.0"; 

    public static string productIDunlimitedLives = "lucky.wheel.72";

    private ConfigurationBuilder builder; 

    public void Init()
    {
        loginListener = new XiaomiLoginListener();
        AppStoreSettings settings = Resources.Load<AppStoreSettings>("AppStoreSettings");
        StoreService.Initialize(settings.getAppInfo(), loginListener);
    }

    /// <summary>
    /// Store-service callbacks: a successful start begins purchasing setup only while no store
    /// controller exists, and a successful login sets XIAOMI_LOGIN. Failures are only logged.
    /// </summary>
    private class XiaomiLoginListener : ILoginListener
    {
        public Action initializeIAP;
        public void OnInitialized()
        {
            if (storeController == null)
            {
                ScenesManager.Instance.inappController.InitializePurchasing();
            }

            Debug.Log("Initialization succeeded.");
        }

        public void OnInitializeFailed(string message)
        {
            Debug.Log("Initialization failed.");
        }

        public void OnLogin(UserInfo userInfo)
        {
            Debug.Log(string.Format("Login successful: userId {0}, channel {1}", userInfo.userId, userInfo.channel));
            XIAOMI_LOGIN = true;
        }

        public void OnLoginFailed(string message)
        {
            Debug.Log("Login failed.");
        }
    }
    /// <summary>
    /// Returns early once initialized. Otherwise it builds a new builder on each call, which
    /// OnPurchaseFailed later reuses to re-initialize.
    /// </summary>
    private void InitializePurchasing() 
    {
        if (IsInitialized())
        {
            return;
        }

        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(productIDRemoveAds, ProductType.NonConsumable);
        builder.AddProduct(productIDcoins1, ProductType.Consumable);
        builder.AddProduct(productIDcoins2, ProductType.Consumable);
        builder.AddProduct(productIDcoins3, ProductType.Consumable);
        builder.AddProduct(productIDnightTheme, ProductType.NonConsumable);
        builder.AddProduct(productIDspecialOffer0, ProductType.NonConsumable);
        builder.AddProduct(productIDspecialOffer1, ProductType.NonConsumable);
        builder.AddProduct(productIDspecialOffer2, ProductType.NonConsumable);
        builder.AddProduct(productIDspecialOffer3, ProductType.NonConsumable);
        builder.AddProduct(productIDspecialOffer4, ProductType.NonConsumable);
        builder.AddProduct(productIDunlimitedLives, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public static bool IsInitialized()
    {
        return storeController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// The click is tracked before the readiness check, so it is logged even when the store is not
    /// ready or the id is unknown; in those cases nothing else happens and no purchase callback
    /// follows.
    /// </summary>
    public void BuyProductID(string productId, string place)
    {
        this.place = place;
        manager.analytics.TrackInappClicked(productId);
        if (IsInitialized())
        {
            Product product = storeController.products.WithID(productId);

            if (product != null)
            {
                storeController.InitiatePurchase(product);
            }
        }
    }

    /// <summary>
    /// Returns a placeholder before initialization. After it, productID must be one registered in
    /// InitializePurchasing, because WithID gives null for unknown ids.
    /// </summary>
    public static string GetPrice(string productID)
    {
        if (!IsInitialized())
        {
            return "-.--";
        }

        return storeController.products.WithID(productID).metadata.localizedPriceString.ToString();
    }

    public static float GetPriceFloat(string productID)
    {
        if (!IsInitialized())
        {
            return 0;
        }

        return (float)storeController.products.WithID(productID).metadata.localizedPrice;
    }

    /// <summary>
    /// Only does something on iPhone and macOS players. Restored items reach the game through
    /// ProcessPurchase, and the callback here only logs the result.
    /// </summary>
    public void RestorePurchases() 
    {
        if (!IsInitialized())
        {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
    }

    /// <summary>
    /// Both fields must be set before anything else, because IsInitialized needs both of them
    /// non-null.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
    {
        storeController = controller;
        m_StoreExtensionProvider = extensions;
        StoreService.Login(loginListener);
        StartCoroutine(DelayInitialize());
    }

    /// <summary>
    /// Waits one frame at a time until the manager and its main screen exist, because payments can
    /// finish starting before the UI is built.
    /// </summary>
    IEnumerator DelayInitialize() 
    {
        while (manager == null)
        {
            yield return new WaitForEndOfFrame();
        }

        while (manager.GetMainScreen == null)
        {
            yield return new WaitForEndOfFrame();
        }

        manager.GetMainScreen.OnPaymentsInitialized();
    }

    /// <summary>
    /// Retries after five seconds, and each later failure schedules another retry, so retries go on
    /// until initialization succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) 
    {
        StartCoroutine(DelayInitFailed());
    }

    IEnumerator DelayInitFailed()
    {
        yield return new WaitForSeconds(5f);
        InitializePurchasing();
    }

    /// <summary>
    /// A duplicate transaction is treated as already bought and unlocked. A cancel, pending or
    /// unknown failure confirms the pending purchase, and an unavailable store or product
    /// re-initializes with the last builder. Other reasons are only logged.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("OnPurchaseFailed. Reason: " + p.ToString());

        if (p == PurchaseFailureReason.DuplicateTransaction)
        {
            Debug.Log("Duplicate transaction detected, unlock this item");
            UnlockItem(i);
        }
        else if (p == PurchaseFailureReason.UserCancelled || p == PurchaseFailureReason.ExistingPurchasePending ||
                   p == PurchaseFailureReason.Unknown)
        {
            storeController.ConfirmPendingPurchase(i);
        }
        else if (p == PurchaseFailureReason.PurchasingUnavailable || p == PurchaseFailureReason.ProductUnavailable)
        {
            UnityPurchasing.Initialize(this, builder);
        }
    }

    /// <summary>
    /// Unlocks right away and returns Complete, so Unity IAP finishes the transaction and does not
    /// deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool bTest = true;
        if (bTest)
        {
            UnlockItem(e.purchasedProduct);
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Compares ids ordinally, so case must match exactly; ids not in this list are ignored.
    /// </summary>
    private void UnlockItem(Product p)
    {
        if (String.Equals(p.definition.id, productIDRemoveAds, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDRemoveAds);
        }
        else if (String.Equals(p.definition.id, productIDcoins1, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDcoins1);
        }
        else if (String.Equals(p.definition.id, productIDcoins2, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDcoins2);
        }
        else if (String.Equals(p.definition.id, productIDcoins3, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDcoins3);
        }
        else if (String.Equals(p.definition.id, productIDnightTheme, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDnightTheme);
        }
        else if (String.Equals(p.definition.id, productIDspecialOffer0, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDspecialOffer0);
        }
        else if (String.Equals(p.definition.id, productIDspecialOffer1, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDspecialOffer1);
        }
        else if (String.Equals(p.definition.id, productIDspecialOffer2, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDspecialOffer2);
        }
        else if (String.Equals(p.definition.id, productIDspecialOffer3, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDspecialOffer3);
        }
        else if (String.Equals(p.definition.id, productIDspecialOffer4, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDspecialOffer4);
        }

        else if (String.Equals(p.definition.id, productIDunlimitedLives, StringComparison.Ordinal))
        {
            manager.OnPurchaseCompleted(productIDunlimitedLives);
        }
    }

    /// <summary>
    /// Uses the place stored by the last BuyProductID, then removes ads and saves the remove-ads
    /// flag.
    /// </summary>
    private void removeAdsAction()
    {
        manager.analytics.TrackRemoveAdsCompleted(place);
        AdsController.Instance.DestroyAds();
        DataController.PlayerData.SetRemoveAds();
    }
}
