/*
 * Base class for screens driven by ScreenManager. Show activates the object, runs
 * BeforeAnimationShow and waits for AnimationShow; Hide waits for AnimationHide, then runs
 * AfterAnimationHide and deactivates. Activation must come before StartCoroutine and deactivation
 * after it, because Unity cannot run coroutines on an inactive object. Update routes the Escape
 * key, in order, to the ad back handler, then the open dialog, then the screen's own
 * OnBackPressed.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Screen : MonoBehaviour
{
    [SerializeField]
    private ScreenManager.ScreenType Type;

    [SerializeField]
    protected ScreenManager manager;

    [SerializeField]
    protected AnimationController animationController;

    protected abstract IEnumerator AnimationShow();

    protected abstract IEnumerator AnimationHide();

    protected abstract void BeforeAnimationShow();

    protected abstract void AfterAnimationHide();

    protected abstract void OnBackPressed();

    public abstract void ReloadCoinsAndLivesIndicator();

    public abstract void OnPaymentsInitialized();

    //getter
    public ScreenManager.ScreenType getScreenType()
    {
        return Type;
    }

    /// <summary>
    /// Only logs; screens that react to purchases override it.
    /// </summary>
    public virtual void OnPurchaseSuccess(string product)
    {
        Debug.Log("INAPP Screen base");
    }

    public virtual void OnRewardedVideoFinished()
    {
    }

    public virtual void OnRewardedVideoUnFinished()
    {
    }

    /// <summary>
    /// Subclasses that override Update must call base.Update to keep Escape handling.
    /// </summary>
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // When this returns true, the key press is taken and no dialog or screen sees it.
            if (AdsController.Instance.HeyzapBackHandle())
            {
                return;
            }
            // Back on the pause dialog continues the game.
            if (manager.dialogController.GetDialogOnScreen() == DialogController.DialogType.Pause)
            {
                manager.dialogController.Hide(BaseDialog.ResultState.Continue);

                return;
            }
            // Back on any other dialog closes it.
            else if (manager.dialogController.GetDialogOnScreen() != DialogController.DialogType.None)
            {
                manager.dialogController.Hide(BaseDialog.ResultState.Negative);
                return;
            }
            OnBackPressed();
        }
    }

    public virtual IEnumerator Show()
    {
        gameObject.SetActive(true);

        BeforeAnimationShow();
        yield return StartCoroutine(AnimationShow());
    }

    public virtual IEnumerator Hide()
    {
        yield return StartCoroutine(AnimationHide());

        AfterAnimationHide();
        gameObject.SetActive(false);
    }

    public DialogController GetDialogController()
    {
        return manager.dialogController;
    }
    public Analytics GetAnalytics()
    {
        return manager.analytics;
    }
}
