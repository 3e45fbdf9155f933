// Stand-in for 2D Toolkit's UI (tk2dUIItem, tk2dUIScrollableArea). A UI item is the tappable part
// of a button: the player finds the items under a touch and has them send the scene's down, click and
// release messages to their target. A scrollable area follows a vertical drag that starts on its
// background item: its Value (0..1) moves its content container by up to ContentLength less the
// visible length, and a static flag tells that a swipe-scroll is running.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;
	public string SendMessageOnDownMethodName = string.Empty;
	public string SendMessageOnReleaseMethodName = string.Empty;

	/// <summary>Raised when a touch goes down on the item.</summary>
	public event System.Action OnDown;

	/// <summary>A tap on the item: the scene's method is sent to the target with this item.</summary>
	public void Click()
	{
		Send(SendMessageOnClickMethodName);
	}

	/// <summary>A touch goes down on the item.</summary>
	public void Down()
	{
		if (OnDown != null) OnDown();
		Send(SendMessageOnDownMethodName);
	}

	/// <summary>The touch that went down on the item comes up.</summary>
	public void Release()
	{
		Send(SendMessageOnReleaseMethodName);
	}

	private void Send(string method)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(method))
			sendMessageTarget.SendMessage(method, this);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	/// <summary>A drag of at least this many world units along the axis starts a swipe-scroll.</summary>
	private const float SwipeThreshold = 0.2f;

	public static bool isSwipeScrollingInProgress;

	public GameObject contentContainer;
	[SerializeField] private tk2dUIItem backgroundUIItem;
	[SerializeField] private float visibleAreaLength;
	[SerializeField] private float contentLength;
	[SerializeField] private float value;

	private bool pressed;
	private bool swiping;
	private float pressY;
	private float pressValue;

	/// <summary>Raised when the scroll value changes.</summary>
	public event System.Action<tk2dUIScrollableArea> OnScroll;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; }
	}

	/// <summary>The height of the area, from its origin down, in which its content is seen.</summary>
	public float VisibleAreaLength
	{
		get { return visibleAreaLength; }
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
			if (contentContainer != null)
			{
				Vector3 p = contentContainer.transform.localPosition;
				contentContainer.transform.localPosition = new Vector3(p.x, v * ScrollLength, p.z);
			}
			if (OnScroll != null) OnScroll(this);
		}
	}

	private float ScrollLength
	{
		get { return Mathf.Max(0f, contentLength - visibleAreaLength); }
	}

	private void OnEnable()
	{
		if (backgroundUIItem != null) backgroundUIItem.OnDown += OnBackgroundDown;
	}

	private void OnDisable()
	{
		if (backgroundUIItem != null) backgroundUIItem.OnDown -= OnBackgroundDown;
		EndDrag();
	}

	private void OnBackgroundDown()
	{
		pressed = true;
		pressY = PointerY();
		pressValue = value;
	}

	private void Update()
	{
		if (!pressed) return;
		if (!Input.GetMouseButton(0))
		{
			EndDrag();
			return;
		}
		float dy = PointerY() - pressY;
		if (!swiping && Mathf.Abs(dy) >= SwipeThreshold)
		{
			swiping = true;
			isSwipeScrollingInProgress = true;
		}
		if (swiping && ScrollLength > 0f)
		{
			Value = pressValue + dy / ScrollLength;
		}
	}

	private void EndDrag()
	{
		if (swiping) isSwipeScrollingInProgress = false;
		pressed = false;
		swiping = false;
	}

	private static float PointerY()
	{
		return Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
	}
}
