/*
 * Drives one level-select button: Init stores the level number, stage, optional bonus path and
 * state, picks the background sprite and label, then leaves every part hidden until Show reveals
 * it after a delay. Show and Hide each run a coroutine that waits the given seconds before
 * toggling visibility. OnClicked first gives the buy-lives dialog a chance to take over. It then
 * treats an empty bonusPath as a regular stage level and anything else as a bonus level. A locked
 * button in either case only opens a localized "level locked" dialog instead of starting the game.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using DG.Tweening;
using System.Collections.Generic;
using SmartLocalization;

public class LevelButtonItem : MonoBehaviour
{
    /// <summary>
    /// State chooses the background sprite in Init: Locked uses level_buttons/0, Completed
    /// level_buttons/1, Current level_buttons/2.
    /// </summary>
    public enum State
    {
        Locked,
        Completed,
        Current
    }

    [SerializeField] private TMPro.TextMeshPro textNumber = null;

    [SerializeField] private tk2dSprite sprLock = null;
    [SerializeField] private tk2dSprite sprBg = null;

    private int number = 0;
    private int stage = 0;

    private string bonusPath;

    private State currState = State.Locked;

    /// <summary>
    /// These two values are read only when a locked bonus button is clicked; an empty key falls
    /// back to the generic locked message.
    /// </summary>
    private string bonusLockedDialogTextKey = string.Empty;
    private string bonusLockedDialogTextLevelRange = string.Empty;

    public void Init(int number, State state, int stage, string bonusPath = "", string bonusLockedDialogTextKey = "", string bonusLockedDialogTextLevelRange = "")
    {
        this.number = number;
        this.bonusPath = bonusPath;
        this.stage = stage;
        currState = state;

        // Both Init overloads end up with background, text and lock hidden, whatever the state;
        // only Show makes them visible again.
        sprBg.gameObject.SetActive(true);

        if (state == State.Completed)
        {
            textNumber.gameObject.SetActive(true);
            sprBg.SetSprite("level_buttons/1");
            textNumber.text = number.ToString();
        }
        else if (state == State.Current)
        {
            textNumber.gameObject.SetActive(true);
            textNumber.text = number.ToString();
            sprBg.SetSprite("level_buttons/2");
        }
        else
        {
            // A locked button never gets its text set here; ShowCoroutine shows the lock sprite
            // instead of the number.
            sprBg.SetSprite("level_buttons/0");
        }

        sprBg.gameObject.SetActive(false);
        textNumber.gameObject.SetActive(false);
        sprLock.gameObject.SetActive(false);

        this.bonusLockedDialogTextKey = bonusLockedDialogTextKey;
        this.bonusLockedDialogTextLevelRange = bonusLockedDialogTextLevelRange;
    }

    public void Init(int number, string label, State state, float positionY, int stage, string bonusPath = "", string bonusLockedDialogTextKey = "", string bonusLockedDialogTextLevelRange = "")
    {
        this.number = number;
        currState = state;
        this.stage = stage;
        this.bonusPath = bonusPath;

        // Only this labelled overload changes the font size and moves the button; Y comes from
        // positionY while X and Z keep their current values.
        textNumber.fontSize = 4.5f;

        transform.localPosition = new Vector3(transform.localPosition.x, positionY, transform.localPosition.z);

        sprBg.gameObject.SetActive(true);

        if (state == State.Completed)
        {
            textNumber.gameObject.SetActive(true);
            sprBg.SetSprite("level_buttons/1");
            textNumber.text = label;
        }
        else if (state == State.Current)
        {
            textNumber.gameObject.SetActive(true);
            textNumber.text = label;
            sprBg.SetSprite("level_buttons/2");
        }
        else
        {
            sprBg.SetSprite("level_buttons/0");
        }

        sprBg.gameObject.SetActive(false);
        textNumber.gameObject.SetActive(false);
        sprLock.gameObject.SetActive(false);

        this.bonusLockedDialogTextKey = bonusLockedDialogTextKey;
        this.bonusLockedDialogTextLevelRange = bonusLockedDialogTextLevelRange;
    }

    public void Show(float delay)
    {
        // Each call starts its own coroutine, so overlapping Show and Hide calls both run and
        // whichever delay ends last decides the final visibility.
        StartCoroutine(ShowCoroutine(delay));
    }

    public void Hide(float delay)
    {
        StartCoroutine(HideCoroutine(delay));
    }

    private IEnumerator ShowCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        sprBg.gameObject.SetActive(true);

        if (currState == State.Locked)
        {
            sprLock.gameObject.SetActive(true);
        }
        else
        {
            textNumber.gameObject.SetActive(true);
        }
    }

    private IEnumerator HideCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        sprBg.gameObject.SetActive(false);
        sprLock.gameObject.SetActive(false);
        textNumber.gameObject.SetActive(false);
    }

    public void OnClicked()
    {
        // If the buy-lives dialog is shown, the click does nothing else.
        if (ScenesManager.Instance.ShowBuyLivesDialog())
            return;

        if (bonusPath == string.Empty)
        {
            // Regular levels are numbered across stages in blocks of 60, e.g. stage 2, button 5
            // gives (2-1)*60+5 = 65; stage 1 keeps the button number.
            int levelId = (stage - 1) * 60 + number;
            if (currState == State.Locked)
            {
                ScreenManager.Instance.dialogController.ShowText(null, BaseDialog.ResultState.Negative, 
                    LanguageManager.Instance.GetTextValue("Dialog.LevelLocked.Title"), LanguageManager.Instance.GetTextValue("Dialog.LevelLocked.Message"));
            }
            else
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
                ScreenManager.Instance.InitLevelData(levelId);
                ScreenManager.Instance.mainScreenItem = SubScreenController.Item.Arcade;
                ScreenManager.Instance.changeScreen(ScreenManager.ScreenType.Game);
            }
        }
        else
        {
            Debug.Log((stage - 1) * 60 + number);
            if (currState == State.Locked)
            {
                if (bonusLockedDialogTextKey.Equals(string.Empty))
                {
                    ScreenManager.Instance.dialogController.ShowText(null, BaseDialog.ResultState.Negative,
                        LanguageManager.Instance.GetTextValue("Dialog.LevelLocked.Title"),
                        LanguageManager.Instance.GetTextValue("Dialog.LevelLocked.Message"));
                }
                else
                {
                    // The localized text has its " {0}" placeholder removed and the level range
                    // appended after a space instead of being formatted in.
                    ScreenManager.Instance.dialogController.ShowText(null, BaseDialog.ResultState.Negative,
                        LanguageManager.Instance.GetTextValue("Dialog.LevelLocked.Title"),
                        LanguageManager.Instance.GetTextValue(bonusLockedDialogTextKey).Replace(" {0}", string.Empty) + " " + bonusLockedDialogTextLevelRange);
                }
            }
            else
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
                // Bonus levels pass the plain button number plus the bonus path, not the
                // stage-offset id.
                ScreenManager.Instance.InitLevelData(number, true, bonusPath);
                ScreenManager.Instance.mainScreenItem = SubScreenController.Item.Bonus;
                ScreenManager.Instance.changeScreen(ScreenManager.ScreenType.Game);
            }
        }
    }
}
