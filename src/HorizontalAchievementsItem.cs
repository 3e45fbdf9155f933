/*
 * Shows a page of achievement entries after resetting its scroll and masks, with the entries
 * appearing one per frame.
 */
using System.Collections;
using UnityEngine;

public class HorizontalAchievementsItem : HorizontalScrollItem

{
	[SerializeField]
	private AchievementUIItem[] items;

	public override void Init(int numberData)
	{
		scroll.Value = 0f;
		OnScrollValueChanged();
		// The coroutine runs only up to its first yield here, so the loop below hides every entry
		// before any reveal.
		StartCoroutine(Show());
		for (int i = 0; i < items.Length; i++)
		{
			items[i].gameObject.SetActive(value: false);
		}
	}

	private IEnumerator Show()
	{
		for (int i = 0; i < items.Length; i++)
		{
			// Each entry waits one more frame, so the reveals are staggered.
			yield return new WaitForEndOfFrame();
			items[i].gameObject.SetActive(value: true);
			items[i].Init();
		}
	}

	public override void HideAnim()
	{
		base.HideAnim();
		for (int i = items.Length - 1; i >= 0; i--)
		{
			items[i].gameObject.SetActive(value: false);
		}
	}
}
