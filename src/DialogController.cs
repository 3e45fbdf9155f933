/*
 * Shows one dialog at a time from a fixed set of serialized dialogs and routes each dialog's
 * result back to the caller's callback. Every Show method goes through Init, whose coroutine waits
 * while the static IS_THERE_DIALOG flag is set. It then claims the flag, records the background
 * result and callback, marks the active dialog and runs the show action. Results from buttons, the
 * background or Hide go through OnDialogCallback. That path hides the active dialog, waits for its
 * hide delay and clears the flag so a queued request can start, and only then invokes the stored
 * callback.
 */
using System.Collections;
using UnityEngine;

public class DialogController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every controller instance. It is set when a dialog claims the
    /// screen and cleared only after that dialog's hide delay ends.
    /// </summary>
    public static bool IS_THERE_DIALOG = false;

    [SerializeField]
    private BaseDialog dialogPause;
    [SerializeField]
    private BaseDialog dialogTutorial;
    [SerializeField]
    private BaseDialog dialogRate;
    [SerializeField]
    private BaseDialog dialogSettings;
    [SerializeField]
    private BaseDialog dialogTwoButton;
    [SerializeField]
    private BaseDialog dialogPlayerInfo;
    [SerializeField]
    private BaseDialog dialogLuckyWheel;
    [SerializeField]
    private BaseDialog dialogRevive;
    [SerializeField]
    private BaseDialog dialogBuyLives;

    public enum DialogType
    {
        None,
        Pause,
        Revive,
        Text,
        Rate,
        Settings,
        TwoButton,
        PlayerInfo,
        LuckyWheel,
        BuyLives
    }

    public delegate void DialogAction(BaseDialog.ResultState result);

    private BaseDialog activeDialog;
    public DialogType currDialog;
    /// <summary>
    /// Result reported when the background is clicked; it is set per request in InitDialogDelay.
    /// </summary>
    private BaseDialog.ResultState backgroundResult;
    /// <summary>
    /// Callback for the dialog now shown. It is replaced only when a queued request actually
    /// starts, so waiting requests keep their own callbacks inside their coroutines.
    /// </summary>
    protected DialogAction onDialogClose;

    public BaseDialog GetCurrentDialog
    {
        get { return activeDialog; }
    }

    public DialogBuyLives GetLivesDialog
    {
        get { return (DialogBuyLives)dialogBuyLives; }
    }

    private void Awake()
    {
        // Every dialog is activated and given OnStart once here, so each is set up before any Show
        // call runs.
        dialogPause.gameObject.SetActive(true);
        dialogTutorial.gameObject.SetActive(true);
        dialogRate.gameObject.SetActive(true);
        dialogSettings.gameObject.SetActive(true);
        dialogTwoButton.gameObject.SetActive(true);
        dialogPlayerInfo.gameObject.SetActive(true);
        dialogLuckyWheel.gameObject.SetActive(true);
        dialogRevive.gameObject.SetActive(true);
        dialogBuyLives.gameObject.SetActive(true);

        dialogPause.OnStart();
        dialogTutorial.OnStart();
        dialogRate.OnStart();
        dialogSettings.OnStart();
        dialogTwoButton.OnStart();
        dialogPlayerInfo.OnStart();
        dialogLuckyWheel.OnStart();
        dialogRevive.OnStart();
        dialogBuyLives.OnStart();

        activeDialog = null;
        currDialog = DialogType.None;
    }

    public void ShowPause(DialogAction onDialogClose, BaseDialog.ResultState resultBackground = BaseDialog.ResultState.Continue)
    {
        Init(onDialogClose, resultBackground, DialogType.Pause, dialogPause, () =>
        {
            StartCoroutine(dialogPause.Show(OnDialogCallback));
        });
    }

    public void ShowSettings(DialogAction onDialogClose, BaseDialog.ResultState resultBackground = BaseDialog.ResultState.Negative)
    {
        Init(onDialogClose, resultBackground, DialogType.Settings, dialogSettings, () =>
        {
            StartCoroutine(dialogSettings.Show(OnDialogCallback));
        });
    }

    public void ShowLuckyWheel(DialogAction onDialogClose, BaseDialog.ResultState resultBackground = BaseDialog.ResultState.Negative)
    {
        Init(onDialogClose, resultBackground, DialogType.LuckyWheel, dialogLuckyWheel, () =>
        {
            StartCoroutine(dialogLuckyWheel.Show(OnDialogCallback));
        });
    }

    public void ShowRevive(DialogAction onDialogClose, BaseDialog.ResultState resultBackground, int reviveValue)
    {
        Init(onDialogClose, resultBackground, DialogType.Revive, dialogRevive, () =>
        {
            StartCoroutine(dialogRevive.Show(OnDialogCallback));
            // -1 selects the ad button, or the no-internet button when no rewarded video or
            // connection is available. Any other value is shown on the coin button.
            if (reviveValue == -1)
            {
                if (AdsController.Instance.HasRewardedVideo() && NetworkTools.i.INTERNET)
                {
                    ((ReviveDialog)dialogRevive).ShowAdBtn();
                }
                else
                {
                    ((ReviveDialog)dialogRevive).ShowNoInternetBtn();
                }
            }
            else
            {
                ((ReviveDialog)dialogRevive).ShowCoinBtn(reviveValue);
            }
        });
    }

    public void ShowBuyLives(DialogAction onDialogClose, BaseDialog.ResultState resultBackground)
    {
        // Buttons are refreshed at once, even when this dialog must wait for another one to close
        // first.
        ScreenManager.Instance.dialogController.GetLivesDialog.ReloadButtons();
        Init(onDialogClose, resultBackground, DialogType.BuyLives, dialogBuyLives, () =>
        {
            StartCoroutine(dialogBuyLives.Show(OnDialogCallback));
        });
    }


    public void ShowText(DialogAction onDialogClose, BaseDialog.ResultState resultBackground, string title, string message, bool twoButtons = false)
    {
        Debug.Log("SHOW TEXT DIALOG: " + title + " " + message + " 2BTNS: " + twoButtons);

        // Both variants register as DialogType.Text; only the dialog object used differs.
        if (!twoButtons)
        {
            Init(onDialogClose, resultBackground, DialogType.Text, dialogTutorial, () =>
            {
                StartCoroutine(dialogTutorial.Show(OnDialogCallback));
                dialogTutorial.SetMessage(message);
                dialogTutorial.SetTitle(title);
            });
        }
        else
        {
            Init(onDialogClose, resultBackground, DialogType.Text, dialogTwoButton, () =>
            {
                StartCoroutine(dialogTwoButton.Show(OnDialogCallback));
                dialogTwoButton.SetMessage(message);
                dialogTwoButton.SetTitle(title);
            });
        }

    }

    public void ShowPlayerInfo(DialogAction onDialogClose, BaseDialog.ResultState resultBackground)
    {
        Init(onDialogClose, resultBackground, DialogType.PlayerInfo, dialogPlayerInfo, () =>
        {
            ((PlayerInfoDialog)dialogPlayerInfo).Init();
            StartCoroutine(dialogPlayerInfo.Show(OnDialogCallback));
        });
    }

    public void ShowRate(DialogAction onDialogClose, BaseDialog.ResultState resultBackground = BaseDialog.ResultState.Negative)
    {

        Init(onDialogClose, resultBackground, DialogType.Rate, dialogRate, () =>
        {
            StartCoroutine(dialogRate.Show(OnDialogCallback));
        });
    }

    /// <summary>
    /// Closes the current dialog through the same path as a button, so the stored callback receives
    /// result.
    /// </summary>
    public void Hide(BaseDialog.ResultState result)
    {
        OnDialogCallback(result);
    }

    public DialogType GetDialogOnScreen()
    {

        return currDialog;
    }

    // INIT
    private void Init(DialogAction onDialogClose, BaseDialog.ResultState resultBackground, DialogType type, BaseDialog dialog, System.Action onInitEnd)
    {
        StartCoroutine(InitDialogDelay(onDialogClose, resultBackground, type, dialog, onInitEnd));
    }

    /// <summary>
    /// Polls at each end of frame. The check and the claim run in the same step with no yield
    /// between them, so two waiting requests cannot both start.
    /// </summary>
    private IEnumerator InitDialogDelay(DialogAction onDialogClose, BaseDialog.ResultState resultBackground, DialogType type, BaseDialog dialog, System.Action onInitEnd)
    {
        while (IS_THERE_DIALOG)
        {
            yield return new WaitForEndOfFrame();
        }
        IS_THERE_DIALOG = true;
        backgroundResult = resultBackground;
        this.onDialogClose = onDialogClose;

        currDialog = type;
        activeDialog = dialog;

        onInitEnd();
    }

    // BUTTON ACTIONS
    private void OnDialogCallback(BaseDialog.ResultState result)
    {
        StartCoroutine(HideAndCallback(result));
    }

    private IEnumerator HideAndCallback(BaseDialog.ResultState result)
    {
        // Does nothing, including skipping the callback, when no dialog is active or the active
        // one is not in the Active state.
        if (activeDialog != null && activeDialog.CurrState == BaseDialog.State.Active)
        {
            // hides the dialog with a delay  
            yield return StartCoroutine(HideCoroutine());
            // call the callback actions
            if (onDialogClose != null)
                onDialogClose(result);
        }
    }

    private IEnumerator HideCoroutine()
    {
        // Cleared before the hide delay, so GetDialogOnScreen reports None while IS_THERE_DIALOG
        // still blocks new dialogs.
        currDialog = DialogType.None;
        // Hide returns a duration in seconds; waiting it out keeps the next dialog from starting
        // before that time passes.
        yield return new WaitForSeconds(activeDialog.Hide());

        activeDialog = null;
        IS_THERE_DIALOG = false;
    }

    private void OnBackgroundClicked()
    {
        // Background clicks are ignored on the Rate and LuckyWheel dialogs; any other dialog
        // closes with the stored background result.
        if (currDialog != DialogType.Rate && currDialog != DialogType.LuckyWheel)
        {
            OnDialogCallback(backgroundResult);
        }
    }
}
