/*
 * Drives the multiplayer entry window, which shows one of two looks. Locked shows a header, button
 * background and big text with an "unlock at" message. Unlocked shows the stored ELO score with a
 * trophies label. InitState sets either look at once. AnimateUnlock moves from locked to unlocked
 * with a timed fade sequence. The locked flag stays true until that sequence ends, and while it is
 * true OnButtonClicked shows an explanatory dialog instead of opening the window through the base
 * class.
 */
using UnityEngine;
using DG.Tweening;

public class MultiplayerWindow : WindowController
{
    [SerializeField] private TMPro.TextMeshPro textScore = null;
    [SerializeField] private TabController tabs = null;

    [SerializeField] private tk2dBaseSprite sprButtonBg = null;

    [SerializeField] private TMPro.TextMeshPro textBig = null;
    [SerializeField] private tk2dBaseSprite spriteTrophies = null;
    [SerializeField] private TMPro.TextMeshPro textUnlockedAnim = null;

    [SerializeField] private SmartLocalization.Editor.LocalizedTextPro3D textSmall = null;

    private bool locked = false;

    protected override void InitStateData(State currState)
    {
        if (currState == State.Closed)
        {
            // In the closed state the window shows the ELO value read from ZPlayerPrefs; opening
            // it initializes the tabs at index 0 instead.
            textScore.text = ZPlayerPrefs.GetInt(Keys.KEY_PLAYER_ELO).ToString();
        }
        else
        {
            tabs.Init(0);
        }
    }

    protected override void HideStateData(State currState)
    {
        if (currState == State.Opened)
        {
            tabs.HideDataAnim();
        }
    }

    public void InitState(bool locked)
    {
        this.locked = locked;

        textBig.gameObject.SetActive(locked);
        textScore.gameObject.SetActive(!locked);
        spriteTrophies.gameObject.SetActive(!locked);

        if (locked)
        {
            window.SetSprite("dialog_header/5");
            sprButtonBg.SetSprite("play_icon_bg/2");

            // The unlock level is passed through LevelHelper.GetFormattedLevel here, while the
            // click dialog below passes the raw number as a string.
            textSmall.textObject.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Game.UnlockAt"), 
                LevelHelper.GetFormattedLevel(GameConfig.MULTIPLAYER_UNLOCK_LEVEL));
        }
        else
        {
            window.SetSprite("dialog_header/0");
            sprButtonBg.SetSprite("play_icon_bg/3");

            textSmall.LocalizedKey = "Multiplayer.Trophies";
        }
    }

    public void AnimateUnlock()
    {
        // Score and trophies are made transparent before the textBig callback activates them, so
        // they appear by fading in from zero rather than popping in.
        textScore.color = textScore.SetAlphaColor(0f);

        spriteTrophies.color = spriteTrophies.color.SetAlphaColor(0f);

        textUnlockedAnim.gameObject.SetActive(true);
        // The unlock stamp starts at 3x scale, unrotated and transparent, then over 0.4s shrinks
        // to 1x, rotates to 20 degrees and fades in; OutBack makes scale and rotation overshoot
        // slightly.
        textUnlockedAnim.transform.localScale = Vector3.one * 3f;
        textUnlockedAnim.transform.localRotation = Quaternion.Euler(Vector3.zero);
        textUnlockedAnim.color = textUnlockedAnim.SetAlphaColor(0f);

        textUnlockedAnim.DOFade(1f, 0.4f);
        textUnlockedAnim.transform.DORotate(new Vector3(0, 0, 20f), 0.4f).SetEase(Ease.OutBack);
        textUnlockedAnim.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);

        float fadeDuration = 0.4f;
        float fadeOutDelay = 0.5f;
        float fadeInDelay = 1f;

        // Timeline: fade-outs run from 0.5s to 0.9s and their callbacks swap sprites and key at
        // 0.9s. Fade-ins run from 1.0s to 1.4s, so the swap happens while everything is invisible.
        window.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(() =>
        {
            window.SetSprite("dialog_header/0");
        });

        sprButtonBg.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(() =>
        {
            sprButtonBg.SetSprite("play_icon_bg/3");
        });

        textSmall.textObject.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(() =>
        {
            textSmall.LocalizedKey = "Multiplayer.Trophies";
        });

        textBig.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(() =>
        {
            textBig.gameObject.SetActive(false);
            textScore.gameObject.SetActive(true);
            spriteTrophies.gameObject.SetActive(true);
        });

        textUnlockedAnim.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(() =>
        {
            textUnlockedAnim.gameObject.SetActive(false);
        });

        window.DOFade(1f, fadeDuration).SetDelay(fadeInDelay);
        sprButtonBg.DOFade(1f, fadeDuration).SetDelay(fadeInDelay);

        textSmall.textObject.DOFade(1f, fadeDuration).SetDelay(fadeInDelay);

        spriteTrophies.DOFade(1f, fadeDuration).SetDelay(fadeInDelay);

        // The textScore fade-in, ending at 1.4s, is the only one that clears locked, so clicks
        // during the animation still get the locked dialog.
        textScore.DOFade(1f, fadeDuration).SetDelay(fadeInDelay).OnComplete(() => 
        {
            locked = false;
        });
    }

    public override void OnButtonClicked()
    {
        if (locked)
        {
            // While the sub-screen list is scrolling, a click on the locked window is ignored so a
            // drag does not open the dialog.
            if (SubScreenController.IsScrolling)
                return;

            ScreenManager.Instance.dialogController.ShowText(null, BaseDialog.ResultState.Negative,
                SmartLocalization.LanguageManager.Instance.GetTextValue("Dialog.Endless.Title"),
                string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Dialog.Endless.Message"), GameConfig.MULTIPLAYER_UNLOCK_LEVEL.ToString()));
        }
        else
        {
            base.OnButtonClicked();
        }
    }
}
