using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// The "new pin unlocked" popup: a title, the task that unlocked the pin and the pin's sprite,
/// shown for a few seconds. Popups asked for while one is on screen wait their turn.
/// </summary>
public class AchievementPopup : MonoBehaviour
{
	/// <summary>
	/// The popup's root, inactive while nothing is shown; it pops in and out by its scale.
	/// </summary>
	[SerializeField]
	private GameObject popup;

	[SerializeField]
	private TextMeshPro textTitle;

	[SerializeField]
	private TextMeshPro textMessage;

	[SerializeField]
	private tk2dSprite pinSprite;

	[SerializeField]
	private float showTime = 2.5f;

	[SerializeField]
	private float animTime = 0.3f;

	private class PopupItem
	{
		public string title;
		public string text;
		public tk2dSprite sprite;
	}

	private readonly Queue<PopupItem> queue = new Queue<PopupItem>();
	private bool isShowing;

	public void AnimShowSpecialPin(string title, string text, tk2dSprite pinSprite)
	{
		Debug.Log("Achievement popup: " + title + " " + text);
		queue.Enqueue(new PopupItem { title = title, text = text, sprite = pinSprite });
		if (!isShowing)
		{
			ShowNext();
		}
	}

	/// <summary>
	/// Driven by tween callbacks, so the queue goes on whatever screen is active.
	/// </summary>
	private void ShowNext()
	{
		if (queue.Count == 0)
		{
			isShowing = false;
			popup.SetActive(false);
			return;
		}
		isShowing = true;
		PopupItem item = queue.Dequeue();

		SetFont(textTitle);
		SetFont(textMessage);
		textTitle.text = item.title;
		textMessage.text = item.text;
		if (item.sprite != null)
		{
			pinSprite.SetSprite(item.sprite.Collection, item.sprite.spriteId);
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundAchievement);

		Transform popupTransform = popup.transform;
		popupTransform.DOKill();
		popupTransform.localScale = Vector3.zero;
		popup.SetActive(true);
		popupTransform.DOScale(1f, animTime).SetEase(Ease.OutBack).OnComplete(() =>
		{
			popupTransform.DOScale(0f, animTime).SetDelay(showTime).SetEase(Ease.InBack).OnComplete(ShowNext);
		});
	}

	/// <summary>
	/// The texts come from the loaded language, so they need its font (as the pins' task text).
	/// </summary>
	private void SetFont(TextMeshPro text)
	{
		string language = SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
		if (language == "ru")
		{
			text.font = FontManager.Instance.fontRussian;
		}
		else if (language == "zh-CN")
		{
			text.font = FontManager.Instance.fontChina;
			text.fontSharedMaterial = FontManager.Instance.defaultMaterialChina;
		}
		else
		{
			text.font = FontManager.Instance.fontNormal;
		}
	}
}
