/*
 * Drives the dialog for buying lives. It has three purchase paths (rewarded video, coins and an
 * in-app product), and each reports its own result through the base class's onClickAction. The
 * video and in-app paths are split: a Clicked method starts the outside flow, and a Completed
 * method reports the result. ReloadButtons enables or greys out each button based on lives, coins,
 * ad availability and connectivity. Update re-runs it periodically while the dialog exists.
 */
using UnityEngine;
using SmartLocalization.Editor;

public class DialogBuyLives : BaseDialog
{
    [SerializeField]
    private LocalizedTextPro3D textMessage;
    [SerializeField]
    private LocalizedTextPro3D textTitle;
    public TMPro.TextMeshPro timerText;
    public GameObject livesTimeCounter;
    public Transform  videoAdBtn;
    public Transform   coinsBtn;
    public Transform  inappBtn;
    /// <summary>
    /// Tint for a disabled button's background: white at half opacity, so the button dims without
    /// changing hue.
    /// </summary>
    private Color halfAlpha = new Color(1f, 1f, 1f, 0.5f);

    public override void SetMessage(string message)
    {
        textMessage.textObject.text = message;

    }

    public override void SetTitle(string title)
    {
        textTitle.textObject.text = title;
    }

    /// <summary>
    /// This only starts the ad; the dialog stays open until OnLivesAdCompleted reports Lives_Video.
    /// </summary>
    public void OnLivesAdClicked()
    {
        ScenesManager.Instance.analytics.TrackVideoLife();
        AdsController.Instance.ShowRewardedVideo();
    }

    public void OnLivesAdCompleted()
    {
        onClickAction(BaseDialog.ResultState.Lives_Video);
    }

    public void OnLivesCoinsClicked()
    {
        ScenesManager.Instance.analytics.TrackCoinsLife();
        onClickAction(BaseDialog.ResultState.Lives_Coins);
    }

    public void OnLivesInappClicked()
    {
        // This only starts the store purchase; closing with Lives_Inapp is left to
        // OnLivesInappCompleted.
        ScenesManager.Instance.inappController.BuyProductID(IAPurchaser.productIDunlimitedLives, "Buy_Life_Dialog");
    }

    public void OnLivesInappCompleted()
    {
        onClickAction(BaseDialog.ResultState.Lives_Inapp);
    }

    public void OnPositiveClick()
    {
        onClickAction(ResultState.Positive);
    }

    public void OnNegativeClick()
    {
        onClickAction(ResultState.Negative);
    }

    public void ReloadButtons()
    { 

        inappBtn.GetChild(3).GetComponent<TMPro.TextMeshPro>().font = FontManager.Instance.fontChina;
        inappBtn.GetChild(3).GetComponent<TMPro.TextMeshPro>().fontSharedMaterial = FontManager.Instance.defaultMaterialChina;

        // The countdown is hidden only when lives exactly equal the maximum.
        if (DataController.shopData.currentLives == GameConfig.MAX_LIVES_COUNT)
        {
            livesTimeCounter.SetActive(false);
        } else
        {
            livesTimeCounter.SetActive(true);
        }

        // Video stays usable only if its reward would not push lives past the maximum. For
        // example, with a maximum of 5 and a reward of 1, four lives pass but five do not. A
        // disabled button also loses its collider, so taps are ignored.
        if (AdsController.Instance.HasRewardedVideo() && ((DataController.shopData.currentLives + GameConfig.LIVES_FOR_VIDEO) <= GameConfig.MAX_LIVES_COUNT))
        {
            videoAdBtn.GetComponent<BoxCollider>().enabled = true;
            videoAdBtn.GetChild(0).GetComponent<tk2dSlicedSprite>().color = Color.white;
        }
        else
        {
            videoAdBtn.GetComponent<BoxCollider>().enabled = false;
            videoAdBtn.GetChild(0).GetComponent<tk2dSlicedSprite>().color = halfAlpha;
        }

        inappBtn.GetChild(3).GetComponent<TMPro.TextMeshPro>().text = IAPurchaser.GetPrice(IAPurchaser.productIDunlimitedLives);

        if (NetworkTools.i.INTERNET)
        {
            inappBtn.GetComponent<BoxCollider>().enabled = true;
            inappBtn.GetChild(0).GetComponent<tk2dSlicedSprite>().color = Color.white;
        }
        else
        {
            inappBtn.GetComponent<BoxCollider>().enabled = false;
            inappBtn.GetChild(0).GetComponent<tk2dSlicedSprite>().color = halfAlpha;
        }

        // Needs at least 700 coins and currentLives + 5 within 15, so 10 lives qualify and 11 do
        // not.
        if (DataController.shopData.coins >= 700 && ((DataController.shopData.currentLives + 5) <= 15))
        {
            coinsBtn.GetComponent<BoxCollider>().enabled = true;
            coinsBtn.GetChild(0).GetComponent<tk2dSlicedSprite>().color = Color.white;
        }
        else
        {
            coinsBtn.GetComponent<BoxCollider>().enabled = false;
            coinsBtn.GetChild(0).GetComponent<tk2dSlicedSprite>().color = halfAlpha;
        }
    }

    public void Update()
    {
        // Runs on every 60th frame rather than every frame, which is about once a second at 60
        // fps.
        if (Time.frameCount % 60 == 0)
        {
            ReloadButtons();
            Debug.Log("BLE");
        }
    }
}
