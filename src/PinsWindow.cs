/*
 * Animates the pins window's scroll items in and out as the window opens and closes. Once opening
 * finishes, the pin item is initialised and the children pop in one after another. On close, or
 * when an opened window is hidden, they shrink away and the pin item plays its hide animation.
 */
using DG.Tweening;
using UnityEngine;

public class PinsWindow : WindowController
{
    public HorizontalPinItem horizontalPinItem;
    
    public GameObject scrollContent;

    // Use this for initialization
    void Start ()
    {
        // Uses += so this handler is added alongside anything already subscribed to
        // onOpenFinished.
        onOpenFinished += () =>
        {
            horizontalPinItem.Init(0);
            ShowContent();
        };
    }

    protected override void InitStateData(State currState)
    {
        if (currState == State.Closed)
        {
            Debug.Log("PIN CLOSED");
            HideContent();
        }
        else
        {
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideLuckyWheelButton();
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideSpecialOfferButton();
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideNightThemeButton();
            ((ScreenMain)ScreenManager.Instance.activeScreenObject).HideSettingsButton();

            Debug.Log("PIN OPENED");
        }
    }

    protected override void HideStateData(State currState)
    {
        if (currState == State.Opened)
        {
            HideContent();
        }
    }
    
    void HideContent()
    {
        for (int i = 0; i < scrollContent.transform.childCount; i++)
        {
            // Killing running tweens first stops an unfinished show tween from fighting this hide
            // tween.
            scrollContent.transform.GetChild(i).DOKill();
            scrollContent.transform.GetChild(i).localScale = Vector3.one;
            scrollContent.transform.GetChild(i).DOScale(0, 0.05f);
        }
        
        horizontalPinItem.HideAnim();
    }
    
    void ShowContent()
    {
        for (int i = 0; i < scrollContent.transform.childCount; i++)
        {
            scrollContent.transform.GetChild(i).DOKill();
            scrollContent.transform.GetChild(i).localScale = Vector3.zero;
            // Each child waits i × 0.01 s, so child 3 starts at 0.03 s and reaches full scale at
            // 0.12 s.
            scrollContent.transform.GetChild(i).DOScale(1, 0.09f).SetDelay(i * 0.01f);
        }
    }
}
