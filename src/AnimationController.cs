/*
 * Drives show and hide tweens for groups of objects with DOTween. Each AnimatedItem snaps the
 * properties listed in animationType to their start values in Init, tweens them toward the end
 * values in AnimShow and back toward the start values in AnimHide. AnimationController calls these
 * on every item from its Show and Hide coroutines, optionally runs a flash sprite, and then waits
 * out the longest item time measured once in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

[Serializable]
public class AnimatedItem : MonoBehaviour
{
	public enum AnimationType
	{
		ImageFade,
		TextFade,
		Position,
		Scale,
		Size,
		ImageColor,
		Rotation,
		SlicedSprSize
	}
	
	/// <summary>
	/// Each listed type is handled on its own in Init, AnimShow and AnimHide, so listing a type
	/// twice starts two tweens on the same property.
	/// </summary>
	public List<AnimationType> animationType;
	public float duration;
	/// <summary>
	/// delayIn delays every AnimShow tween and delayOut every AnimHide tween; each is also added to
	/// duration by TimeDurationIn and TimeDurationOut.
	/// </summary>
	public float delayIn;
	public float delayOut;
	public Ease easeType = Ease.Linear;

	public Vector2 startPosition;
	public Vector2 endPosition;
	
	public Vector2 startSize;
	public Vector2 endSize;

	public Vector2 startScale = Vector2.zero;
	public Vector2 endScale = Vector2.one;
	
	public Vector3 startRotation;
	public Vector3 endRotation;
	
	public float startAlphaColor;
	public float endAlphaColor = 1;
	public Vector2 startSlicedDimensions = Vector2.zero;
	public Vector2 endSlicedDimensions = Vector2.one;
	
	/// <summary>
	/// Sets each listed property to its start value with no tween, so AnimShow always starts from
	/// the same place. Position and Scale are Vector2 values widened to Vector3, so their z becomes
	/// 0. The fade, Size and SlicedSprSize types fetch their component with GetComponent on this
	/// object each time.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < animationType.Count; i++)
		{
			switch (animationType[i])
			{				
				case AnimationType.Position:
					transform.localPosition = startPosition;
					break;
				case AnimationType.Scale:
					this.transform.localScale = startScale;
					break;
				case AnimationType.Size:
					GetComponent<RectTransform>().sizeDelta = startSize;
					break;
				case AnimationType.TextFade:
					GetComponent<TextMeshPro>().color = Util.SetAlphaColor(GetComponent<TextMeshPro>(), startAlphaColor);
					break;
				case AnimationType.ImageFade:
					GetComponent<tk2dBaseSprite>().color = Util.SetAlphaColor(GetComponent<tk2dBaseSprite>(), startAlphaColor);
					break;
				case AnimationType.ImageColor:
					break;
				case AnimationType.Rotation:
					transform.localRotation = Quaternion.Euler(startRotation);
					break;
				case AnimationType.SlicedSprSize:
					GetComponent<tk2dSlicedSprite>().dimensions = startSlicedDimensions;
					break;
			}
		}
	}
	
	/// <summary>
	/// Starts one tween per listed type toward its end value, each delayed by delayIn and using
	/// easeType, then returns at once. An object whose own active flag is off gets no tweens, even
	/// though Show has already run Init on it.
	/// </summary>
	public void AnimShow()
	{
		if(gameObject.activeSelf == false)
			return;

		for (int i = 0; i < animationType.Count; i++)
		{
			switch (animationType[i])
			{				
				case AnimationType.Size:
					GetComponent<RectTransform>().DOSizeDelta(endSize, duration).SetDelay(delayIn).SetEase(easeType);
					break;
				case AnimationType.Position:
					transform.DOLocalMove(endPosition, duration).SetDelay(delayIn).SetEase(easeType);
					break;
				case AnimationType.ImageFade:
					GetComponent<tk2dBaseSprite>().DOFade(endAlphaColor, duration).SetDelay(delayIn).SetEase(easeType);
					break;
				case AnimationType.TextFade:
					GetComponent<TextMeshPro>().DOFade(endAlphaColor, duration).SetDelay(delayIn).SetEase(easeType);
					break;
				case AnimationType.Scale:
					transform.DOScale(endScale, duration).SetDelay(delayIn).SetEase(easeType);
					break;
				case AnimationType.ImageColor:
					break;
				case AnimationType.Rotation:
					transform.DOLocalRotateQuaternion(Quaternion.Euler(endRotation), duration).SetDelay(delayIn).SetEase(easeType);
					break;
				case AnimationType.SlicedSprSize:
					// DOTween.To interpolates any value through a getter and setter; both look up
					// the sliced sprite on every call.
					DOTween.To(()=> GetComponent<tk2dSlicedSprite>().dimensions, x => GetComponent<tk2dSlicedSprite>().dimensions = x, endSlicedDimensions, duration).SetDelay(delayIn).SetEase(easeType);
					break;
			}
		}
	}
	
	/// <summary>
	/// Mirror of AnimShow, tweening each listed property back to its start value after delayOut.
	/// </summary>
	public void AnimHide()
	{
		if(gameObject.activeSelf == false)
			return;
		
		for (int i = 0; i < animationType.Count; i++)
		{
			switch (animationType[i])
			{				
				case AnimationType.Size:
					GetComponent<RectTransform>().DOSizeDelta(startSize, duration).SetDelay(delayOut).SetEase(easeType);
					break;
				case AnimationType.Position:
					transform.DOLocalMove(startPosition, duration).SetDelay(delayOut).SetEase(easeType);
					break;
				case AnimationType.ImageFade:
					GetComponent<tk2dBaseSprite>().DOFade(startAlphaColor, duration).SetDelay(delayOut).SetEase(easeType);
					break;
				case AnimationType.TextFade:
					GetComponent<TextMeshPro>().DOFade(startAlphaColor, duration).SetDelay(delayOut).SetEase(easeType);
					break;
				case AnimationType.Scale:
					transform.DOScale(startScale, duration).SetDelay(delayOut).SetEase(easeType);
					break;
				case AnimationType.ImageColor:
					break;
				case AnimationType.Rotation:
					transform.DOLocalRotateQuaternion(Quaternion.Euler(startRotation), duration).SetDelay(delayOut).SetEase(easeType);
					break;
				case AnimationType.SlicedSprSize:
					DOTween.To(()=> GetComponent<tk2dSlicedSprite>().dimensions, x => GetComponent<tk2dSlicedSprite>().dimensions = x, startSlicedDimensions, duration).SetDelay(delayOut).SetEase(easeType);
					break;
			}
		}
	}
	
	/// <summary>
	/// Time from AnimShow until this item finishes, e.g. duration 0.4 and delayIn 0.2 give 0.6.
	/// </summary>
	public float TimeDurationIn()
	{
		return duration + delayIn;
	}   
	public float TimeDurationOut()
	{
		return duration + delayOut;
	}
}

public class AnimationController : MonoBehaviour
{
	public List<AnimatedItem> animatedItems = new List<AnimatedItem>();
	public float defaultDuration;
	
	/// <summary>
	/// Largest TimeDurationIn and TimeDurationOut over animatedItems, filled by Start; they stay 0
	/// for an empty list, and items added after Start are not counted.
	/// </summary>
	float yieldTimeIn = 0;
	float yieldTimeOut = 0;
	
	//FlashTransition
	public bool transitionFlashAnimation = false;
	public float transitionFlashAnimationTimeIn;
	public float transitionFlashAnimationTimeOut;
	public float afterTransitionFlashAnimationDelayIn;
	public float afterTransitionFlashAnimationDelayOut;
	public tk2dBaseSprite transitionFlashImage;
	public Color transitionFlashAnimationColor = Color.white;
	//FlashTransition
	
	private void Start()
	{
		FindLongestAnimIn();
		FindLongestAnimOut();
	}
	
	private void DisableFlash()
	{
		transitionFlashImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets every item first, then optionally shows the flash sprite, fades it to transparent
	/// over transitionFlashAnimationTimeOut and switches it off when the fade ends. Item tweens
	/// begin after afterTransitionFlashAnimationDelayIn when that is positive, and the coroutine
	/// ends yieldTimeIn later.
	/// </summary>
	public IEnumerator Show()
	{
		foreach (var im in animatedItems)
		{
			im.Init();
		}
		
		if (transitionFlashAnimation)
		{
			transitionFlashImage.gameObject.SetActive(true);
			transitionFlashImage.DOFade(0, transitionFlashAnimationTimeOut).OnComplete(DisableFlash);
			if (afterTransitionFlashAnimationDelayIn > 0)
			{
				yield return new WaitForSeconds(afterTransitionFlashAnimationDelayIn);
			}
		}
			
		foreach (var im in animatedItems)
		{
			im.AnimShow();
		}
		
		yield return new WaitForSeconds(yieldTimeIn);
	}

	/// <summary>
	/// Starts every item's hide tweens at once; with the flash on, it waits
	/// afterTransitionFlashAnimationDelayOut, then fades the flash in and waits for whichever is
	/// longer, the fade or the hide time still left.
	/// </summary>
	public IEnumerator Hide()
	{
		foreach (var im in animatedItems)
		{
			im.AnimHide();
		}
		
		if (transitionFlashAnimation)
		{
			if (afterTransitionFlashAnimationDelayOut > 0)
			{
				yield return new WaitForSeconds(afterTransitionFlashAnimationDelayOut);
			}
			transitionFlashImage.gameObject.SetActive(true);
			transitionFlashImage.DOFade(1, transitionFlashAnimationTimeIn);
			// Example: yieldTimeOut 1.0, delay 0.3, flash 0.5 gives max(0.5, 0.7) = 0.7, for a 1.0
			// total; a flash of 0.9 waits 0.9, for a 1.2 total.
			if (transitionFlashAnimationTimeIn > yieldTimeOut - afterTransitionFlashAnimationDelayOut)
			{
				yield return new WaitForSeconds(transitionFlashAnimationTimeIn);
			}
			else
			{
				yield return new WaitForSeconds(yieldTimeOut - afterTransitionFlashAnimationDelayOut);
			}
			transitionFlashImage.gameObject.SetActive(false);
		}
		else
		{
			yield return new WaitForSeconds(yieldTimeOut);
		}
	}
	/// <summary>
	/// Running maximum starting from the field's current value, so negative item times never win.
	/// </summary>
	private void FindLongestAnimIn()
	{
		foreach (var item in animatedItems)
		{
			if (item.TimeDurationIn() > yieldTimeIn)
			{
				yieldTimeIn = item.TimeDurationIn(); 
			}
		}
	}
	
	private void FindLongestAnimOut()
	{
		foreach (var item in animatedItems)
		{
			if (item.TimeDurationOut() > yieldTimeOut)
			{
				yieldTimeOut = item.TimeDurationOut(); 
			}
		}
	}
}

[Serializable]
public class FlashTransition
{
	public float timeIn;
	public float timeOut;
	public float delayIn;
	public float delayOut;
	public tk2dBaseSprite image;
	public Color color = Color.white;
}
