/*
 * Settings panel whose icons mirror the stored sound, music, notification and language state.
 * OnShow sets each off icon from the stored value. The toggle handlers flip the value first and
 * then set the icon from it, which keeps icon and data in step. The language arrows move
 * currLangIdx round the languages array, store the chosen code, then fade the flag out, swap it
 * and fade it back. SetLanguageIcon also sets currLangIdx from the stored code, so its case
 * indices must match the array order.
 */
using DG.Tweening;
using SmartLocalization;
using SmartLocalization.Editor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsDialog : BaseDialog
{
	[SerializeField]
	private tk2dBaseSprite imgOffSounds;

	[SerializeField]
	private tk2dBaseSprite imgOffMusic;

	[SerializeField]
	private tk2dBaseSprite imgLanguage;

	[SerializeField]
	private tk2dBaseSprite imgOffSocial;

	[SerializeField]
	private tk2dBaseSprite imgSocialBase;

	[SerializeField]
	private tk2dBaseSprite imgOffNotifications;

	[SerializeField]
	private LocalizedTextPro3D textLogin;

	private string[] languages = { "en", "de", "pt", "fr", "es", "it", "sk", "ru", "cs","zh-CN" };
	private int currLangIdx = 0;

	public override void SetMessage(string message)
	{
	}

	public override void SetTitle(string title)
	{
	}

	protected override void OnShow()
	{
		if (imgOffMusic != null)
			imgOffMusic.gameObject.SetActive(!DataController.PlayerData.IsMusic());
		if (imgOffSounds != null)
			imgOffSounds.gameObject.SetActive(!DataController.PlayerData.IsSounds());
		// Only the value 1 counts as enabled; any other value shows the off icon.
		if (DataController.shopData.notificationsEnabled == 1)
		{
            imgOffNotifications.gameObject.SetActive(false);
		}
		else
		{
            imgOffNotifications.gameObject.SetActive(true);
        }
		if (imgLanguage != null)
			SetLanguageIcon();
	}

	#region OnClicks

	public void OnLanguageLeftClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		// Wraps round: left from "en" at 0 goes to "zh-CN" at 9.
		if (currLangIdx > 0)
			currLangIdx--;
		else
			currLangIdx = languages.Length - 1;

		// The language is stored before the fade starts, so SetLanguageIcon inside the coroutine
		// reads the new code.
		DataController.PlayerData.SetLanguage(languages[currLangIdx]);
		StartCoroutine(ChangeLanguageCoroutine());
	}

	public void OnLanguageRightClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		if (currLangIdx < languages.Length - 1)
			currLangIdx++;
		else
			currLangIdx = 0;
		DataController.PlayerData.SetLanguage(languages[currLangIdx]);
		StartCoroutine(ChangeLanguageCoroutine());
	}

	IEnumerator ChangeLanguageCoroutine()
	{
		// Fades to alpha 0.2 in 0.1 s, swaps the sprite while it is faint, then fades back to 1 in
		// 0.1 s.
		yield return imgLanguage.DOFade(0.2f, 0.1f).WaitForCompletion();
		SetLanguageIcon();
		yield return imgLanguage.DOFade(1f, 0.1f).WaitForCompletion();
	}

	void SetLanguageIcon()
	{
		// A stored code missing from this switch leaves both the sprite and currLangIdx unchanged.
		// Sprite names do not always equal the code; for example, "cs" uses "language/cz".
		switch (DataController.PlayerData.GetLanguage())
		{
			case "en":
				imgLanguage.SetSprite("language/en");
				currLangIdx = 0;
				break;
			case "de":
				imgLanguage.SetSprite("language/de");
				currLangIdx = 1;
				break;
			case "es":
				imgLanguage.SetSprite("language/es");
				currLangIdx = 4;
				break;
			case "fr":
				imgLanguage.SetSprite("language/fr");
				currLangIdx = 3;
				break;
			case "it":
				imgLanguage.SetSprite("language/it");
				currLangIdx = 5;
				break;
			case "pt":
				imgLanguage.SetSprite("language/pt");
				currLangIdx = 2;
				break;
			case "sk":
				imgLanguage.SetSprite("language/sk");
				currLangIdx = 6;
				break;
			case "ru":
				imgLanguage.SetSprite("language/ru");
				currLangIdx = 7;
				break;
			case "cs":
				imgLanguage.SetSprite("language/cz");
				currLangIdx = 8;
				break;
			case "zh-CN":
				imgLanguage.SetSprite("china");
				currLangIdx = 9;
				break;
		}
	}

	public void OnSoundClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		DataController.PlayerData.ToggleSounds();
		imgOffSounds.gameObject.SetActive(!DataController.PlayerData.IsSounds());
	}

	public void OnMusicClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		DataController.PlayerData.ToggleMusic();
		// Music starts or stops at once to match the new setting.
		if (DataController.PlayerData.IsMusic())
			SoundManager.Instance.PlayMusic();
		else
			SoundManager.Instance.StopMusicInstant();
		imgOffMusic.gameObject.SetActive(!DataController.PlayerData.IsMusic());
	}

	public void OnInstructionsClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		onClickAction.Invoke(ResultState.Instructions);
	}

	public void OnNotificationsClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);

		// Turning notifications off also calls the library's cancelAll and clearAll. SavePlayer
		// below then persists the new value in both branches.
		if (DataController.shopData.notificationsEnabled == 1)
		{
			Area730.Notifications.AndroidNotifications.cancelAll();
            Area730.Notifications.AndroidNotifications.clearAll();
            DataController.shopData.notificationsEnabled = 0;
            imgOffNotifications.gameObject.SetActive(true);
        }
        else
        {
			DataController.shopData.notificationsEnabled = 1;
            imgOffNotifications.gameObject.SetActive(false);
        }
		DataController.SavePlayer();
	}

	public void OnAboutClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		onClickAction.Invoke(ResultState.About);
	}

	public void OnSignInClicked()
	{
	}

	public void OnXPressed()
	{
		onClickAction.Invoke(ResultState.Negative);
	}

	#endregion OnClicks
}
