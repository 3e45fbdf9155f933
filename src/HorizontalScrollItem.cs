/*
 * Base for scroll pages. Top and bottom masks fade in when there is more content past that edge:
 * the top one above value 0 and the bottom one below value 1.
 */
using DG.Tweening;
using UnityEngine;

public abstract class HorizontalScrollItem : MonoBehaviour

{
	[SerializeField]
	protected tk2dUIScrollableArea scroll;

	[SerializeField]
	protected tk2dBaseSprite maskTop;

    [SerializeField]
	protected tk2dBaseSprite maskBot;

	public abstract void Init(int numberData);

	/// <summary>
	/// Hides the bottom mask at once with no fade.
	/// </summary>
	public virtual void HideAnim()
	{
		maskBot.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// At value 0 only the bottom mask shows, at 0.5 both show and at 1 only the top one shows.
	/// </summary>
	public virtual void OnScrollValueChanged()
	{
		if (scroll.Value > 0f)
		{
			if (!maskTop.gameObject.activeSelf)
			{
				AnimMask(maskTop, show: true);
			}
		}
		else if (maskTop.gameObject.activeSelf)
		{
			AnimMask(maskTop, show: false);
		}
		if (scroll.Value < 1f)
		{
			if (!maskBot.gameObject.activeSelf)
			{
				AnimMask(maskBot, show: true);
			}
		}
		else if (maskBot.gameObject.activeSelf)
		{
			AnimMask(maskBot, show: false);
		}
	}

	protected void AnimMask(tk2dBaseSprite maskObj, bool show)
	{
		if (show)
		{
            maskObj.gameObject.SetActive(value: true);
			// The kill stops a running hide fade, whose OnComplete would otherwise switch the mask
			// off again right after it is shown.
			maskObj.DOKill();
			maskObj.color = Util.SetAlphaColor(maskObj, 0f);
			maskObj.DOFade(1f, 0.1f);
		}
		else
		{
			maskObj.DOKill();
			maskObj.DOFade(0f, 0.1f).OnComplete(delegate
			{
				maskObj.gameObject.SetActive(value: false);
			});
		}
	}
}
