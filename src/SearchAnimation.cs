/*
 * Loops a staggered pop-in and fade-out on each avatar sprite. Start zeroes each scale and starts
 * one coroutine per sprite, offset by 0.6 seconds per index, with a random peak scale between 0.8
 * and 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SearchAnimation : MonoBehaviour
{
	#region Fields
	[SerializeField] private List<tk2dBaseSprite> sprAvatars;
	#endregion

	#region Methods
	private void Start(){
		int i = 0;
		foreach (var item in sprAvatars) {
			item.scale = Vector3.zero;
			StartCoroutine(AnimateItem(item, 1, UnityEngine.Random.Range(0.8f, 1f), i * 0.6f));
			i++;
		}
	}

	private IEnumerator AnimateItem(tk2dBaseSprite spr, float duration, float maxScale, float delay){
		while(gameObject.activeSelf){
			spr.scale = Vector3.zero;
			spr.color = Util.SetAlphaColor(spr, 1);

			spr.DOScale(Vector3.one * maxScale, duration).SetDelay(delay);
			spr.DOFade(0, duration).SetDelay(delay + duration + 0.2f);
			spr.DOScale(Vector3.one * 0.3f, duration).SetDelay(delay + duration + 0.2f);

			// Waits 2.5 durations plus the delay, which is past the end of both tweens, before
			// restarting the cycle.
			yield return new WaitForSeconds(duration * 2.5f + delay);
		}
	}
	#endregion
}
