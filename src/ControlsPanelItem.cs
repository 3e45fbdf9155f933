/*
 * Switches one panel entry between an active and an inactive look and shows an optional
 * notification badge. Init jumps straight to either look with no tween, while AnimateActive and
 * AnimateInactive tween the same four properties to the same targets over animDuration: local y,
 * background clip rect, text alpha and icon scale. The badge has its own tween chain, and
 * isNotification tracks whether it is showing.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ControlsPanelItem : MonoBehaviour

{
	[SerializeField]
	private TextMeshPro text;

	[SerializeField]
	private tk2dClippedSprite spriteBg;

	[SerializeField]
	private tk2dSprite spriteIcon;

	/// <summary>
	/// Y origin of the background clip rect when inactive; the active look uses 0.
	/// </summary>
	[SerializeField]
	private float clipRegion;

	/// <summary>
	/// Local y when inactive; the active look sits at y 0.
	/// </summary>
	[SerializeField]
	private float yPos;

	/// <summary>
	/// Multiplies the icon scale of both looks, for example 2 gives 1.2 inactive and 1.8 active.
	/// </summary>
	public float scaleFactor = 1f;

	private float animDuration = 0.2f;

	[SerializeField]
	private tk2dSprite sprNotification;

	private bool isNotification;

	public bool IsNotification => isNotification;

	public void Init(bool active)
	{
		if (!active)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, yPos, base.transform.localPosition.z);
			spriteBg.ClipRect = new Rect(0f, clipRegion, 1f, 1f);
			text.color = Util.SetAlphaColor(text, 0f);
			spriteIcon.scale = Vector3.one * 0.6f * scaleFactor;
		}
		else
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, 0f, base.transform.localPosition.z);
			spriteBg.ClipRect = new Rect(0f, 0f, 1f, 1f);
			text.color = Util.SetAlphaColor(text, 1f);
			spriteIcon.scale = Vector3.one * 0.9f * scaleFactor;
		}
	}

	public void SetNotification(bool active)
	{
		if (active)
		{
			isNotification = true;
			// Killing first stops an earlier pulse loop or shrink from stacking with, or hiding,
			// the new pop-in.
			sprNotification.DOKill();
			sprNotification.gameObject.SetActive(value: true);
			sprNotification.scale = Vector3.zero;
			// Pops the badge in with overshoot, then from 0.15s pulses between 1 and 1.2 forever
			// until SetNotification(false) kills it.
			sprNotification.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack);
			sprNotification.DOScale(Vector3.one * 1.2f, 0.5f).SetDelay(0.15f).SetLoops(-1, LoopType.Yoyo);
		}
		else
		{

            // Shrinks the badge only if it was showing; otherwise it is just switched off.
            if (isNotification)
			{
				sprNotification.DOKill();
				sprNotification.DOScale(Vector3.zero, 0.15f).OnComplete(delegate
				{
					sprNotification.gameObject.SetActive(value: false);
				});
			}
			else
			{
				sprNotification.gameObject.SetActive(value: false);
			}
			isNotification = false;
		}
	}

	public void AnimateInactive()
	{
		// Killing the text tweens cancels a fade-in that AnimateActive delayed but has not yet
		// started, which would otherwise run after this fade-out.
		text.DOKill();
		base.transform.DOLocalMoveY(yPos, animDuration);
		DOTween.To(() => spriteBg.ClipRect, delegate(Rect x)
		{
			spriteBg.ClipRect = x;
		}, new Rect(0f, clipRegion, 1f, 1f), animDuration);
		// The text fades out in the first half of the move.
		text.DOFade(0f, animDuration / 2f);
		spriteIcon.DOScale(Vector3.one * 0.6f * scaleFactor, animDuration);
	}

	public void AnimateActive()
	{
		text.DOKill();
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundCardChange);
		base.transform.DOLocalMoveY(0f, animDuration);
		DOTween.To(() => spriteBg.ClipRect, delegate(Rect x)
		{
			spriteBg.ClipRect = x;
		}, new Rect(0f, 0f, 1f, 1f), animDuration);
		// The fade starts at 0.1s and ends at 0.2s, so the text appears only once the move is half
		// done.
		text.DOFade(1f, animDuration / 2f).SetDelay(animDuration / 2f);
		spriteIcon.DOScale(Vector3.one * 0.9f * scaleFactor, animDuration);
	}
}
