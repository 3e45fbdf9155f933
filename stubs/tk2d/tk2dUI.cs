// Stand-in for 2D Toolkit's UI (tk2dUIItem, tk2dUIScrollableArea). A UI item is the tappable part
// of a button; the player sends the taps itself through SendMessage, and Click() does so for the
// target and method the scene gave. A scrollable area holds its scroll value (0..1) and content
// length; whether a swipe-scroll is running is a static flag the player may set.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;

	/// <summary>A tap on the item: the scene's method is sent to the target with this item.</summary>
	public void Click()
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public static bool isSwipeScrollingInProgress;

	[SerializeField] private float contentLength;
	[SerializeField] private float value;

	/// <summary>Raised when the scroll value changes.</summary>
	public event System.Action<tk2dUIScrollableArea> OnScroll;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; }
	}

	/// <summary>The scroll position, from 0 (top) to 1 (end).</summary>
	public float Value
	{
		get { return value; }
		set
		{
			float v = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (v == this.value) return;
			this.value = v;
			if (OnScroll != null) OnScroll(this);
		}
	}
}
