/*
 * A page of pins; every scroll change shows or hides each pin depending on its world y.
 */
using UnityEngine;

public class HorizontalPinItem : HorizontalScrollItem

{
	[SerializeField]
	private PinItem[] pins;

	private float contentMoveArea = 4.28979969f;

	private void Start()
	{
	}

	private void OnEnable()
	{
	}

	public override void Init(int numberData)
	{
		scroll.Value = 0f;
		OnScrollValueChanged();
	}

	public override void OnScrollValueChanged()
	{
		base.OnScrollValueChanged();
		float contentOffset = scroll.Value * contentMoveArea;
		int i = 0;
		while (i < pins.Length)
		{
			// A pin shows only within the band from this item's y down to 9.47 units below it.
			if (pins[i].transform.position.y > base.transform.position.y || pins[i].transform.position.y < base.transform.position.y - 9.47f)
			{
				pins[i].Hide(0f);
			}
			else
			{
				pins[i].Show(0f);
			}
			i++;
		}
	}

	public override void HideAnim()
	{
		base.HideAnim();
	}
}
