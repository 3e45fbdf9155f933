using UnityEngine;

/// <summary>
/// Pin page that hides any pin above the page's top or more than 9.47 units below it.
/// </summary>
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
		float num = scroll.Value * contentMoveArea;
		int num2 = 0;
		while (num2 < pins.Length)
		{
			if (pins[num2].transform.position.y > base.transform.position.y || pins[num2].transform.position.y < base.transform.position.y - 9.47f)
			{
				pins[num2].Hide(0f);
			}
			else
			{
				pins[num2].Show(0f);
			}
			num2++;
		}
	}

	public override void HideAnim()
	{
		base.HideAnim();
	}
}
