/*
 * Shows the endless-mode entry in either a locked or an unlocked look, with the shared locked flag
 * deciding what a button click does. InitState sets either look at once. AnimateUnlock plays an
 * "unlocked" stamp, fades the locked look out, swaps in the unlocked sprites and texts while they
 * are invisible, fades them back in, and only then clears the flag. While the flag is set, a click
 * opens an explanatory dialog instead of the base window action.
 */
using DG.Tweening;
using SmartLocalization;
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;

public class EndlessWindow : WindowController
{
	[SerializeField]
	private TextMeshPro textScore;

	[SerializeField]
	private TabController tabs;

	[SerializeField]
	private tk2dBaseSprite sprButtonBg;

	[SerializeField]
	private TextMeshPro textBig;

	[SerializeField]
	private TextMeshPro textUnlockedAnim;

	[SerializeField]
	private LocalizedTextPro3D textSmall;

	/// <summary>
	/// Set by InitState, cleared only when AnimateUnlock finishes, and read by OnButtonClicked.
	/// </summary>
	private bool locked;

	protected override void InitStateData(State currState)
	{
		textUnlockedAnim.gameObject.SetActive(value: false);
		// A closed window only shows the top score; any other state sets up the tabs at index 0.
		if (currState == State.Closed)
		{
			textScore.text = DataController.PlayerData.GetTopScore().ToString();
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
		if (locked)
		{
			window.SetSprite("dialog_header/5");
			sprButtonBg.SetSprite("play_icon_bg/2");
			// The text is set directly rather than through LocalizedKey because the unlock level
			// is formatted into it.
			textSmall.textObject.text = string.Format(LanguageManager.Instance.GetTextValue("Game.UnlockAt"), LevelHelper.GetFormattedLevel(GameConfig.ENDLESS_UNLOCK_LEVEL));
			textBig.text = LanguageManager.Instance.GetTextValue("Dialog.Endless.Title");
		}
		else
		{
			window.SetSprite("dialog_header/1");
			sprButtonBg.SetSprite("play_icon_bg/4");
			// These unlocked values match the ones AnimateUnlock swaps in.
			textSmall.LocalizedKey = "Game.TopScore";
			textBig.text = DataController.PlayerData.GetTopScore().ToString();
		}
	}

	public void AnimateUnlock()
	{
		textUnlockedAnim.gameObject.SetActive(value: true);
		textUnlockedAnim.transform.localScale = Vector3.one * 3f;
		textUnlockedAnim.transform.localRotation = Quaternion.Euler(Vector3.zero);
		textUnlockedAnim.color = Util.SetAlphaColor(textUnlockedAnim, 0f);
		textUnlockedAnim.DOFade(1f, 0.4f);
		textUnlockedAnim.transform.DORotate(new Vector3(0f, 0f, 20f), 0.4f).SetEase(Ease.OutBack);
		textUnlockedAnim.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
		// Timeline: the stamp appears over 0–0.4s. Everything fades out over 0.5–0.9s, with each
		// OnComplete swapping in the unlocked content while hidden. Everything then fades back in
		// over 1.0–1.4s.
		float fadeDuration = 0.4f;
		float fadeOutDelay = 0.5f;
		float fadeInDelay = 1f;
		window.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(delegate
		{
			window.SetSprite("dialog_header/1");
		});
		sprButtonBg.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(delegate
		{
			sprButtonBg.SetSprite("play_icon_bg/4");
		});
		textSmall.textObject.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(delegate
		{
			textSmall.LocalizedKey = "Game.TopScore";
		});
		textBig.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(delegate
		{
			textBig.text = DataController.PlayerData.GetTopScore().ToString();
		});
		textUnlockedAnim.DOFade(0f, fadeDuration).SetDelay(fadeOutDelay).OnComplete(delegate
		{
			textUnlockedAnim.gameObject.SetActive(value: false);
		});
		window.DOFade(1f, fadeDuration).SetDelay(fadeInDelay);
		sprButtonBg.DOFade(1f, fadeDuration).SetDelay(fadeInDelay);
		textSmall.textObject.DOFade(1f, fadeDuration).SetDelay(fadeInDelay);
		// locked clears only after the last fade-in, so a click during the animation still shows
		// the locked dialog.
		textBig.DOFade(1f, fadeDuration).SetDelay(fadeInDelay).OnComplete(delegate
		{
			locked = false;
		});
	}

	public override void OnButtonClicked()
	{
		if (locked)
		{
			// No dialog opens while SubScreenController reports scrolling.
			if (!SubScreenController.IsScrolling)
			{
				ScreenManager.Instance.dialogController.ShowText(null, BaseDialog.ResultState.Negative, LanguageManager.Instance.GetTextValue("Dialog.Endless.Title"), string.Format(LanguageManager.Instance.GetTextValue("Dialog.Endless.Message"), GameConfig.ENDLESS_UNLOCK_LEVEL.ToString()));
			}
		}
		else
		{
			base.OnButtonClicked();
		}
	}
}
