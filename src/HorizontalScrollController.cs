/*
 * Pages between two scroll items for swipes, starting from Init. The active item sits at
 * activePosition, and each swipe sets up the other item with new data. That item is placed on one
 * side and rotated, both items are tweened across, and the two indices are swapped. activeIdx and
 * inActiveIdx only ever hold 0 and 1, so only the first two items take part.
 */
using DG.Tweening;
using UnityEngine;

public class HorizontalScrollController : MonoBehaviour

{
	[SerializeField]
	private HorizontalScrollItem[] items;

	[SerializeField]
	private Vector3 inactivePosition;

	[SerializeField]
	private Vector3 activePosition;

	[SerializeField]
	private Vector3 rotation;

	private int activeIdx;

	private int inActiveIdx;

	private float animLength = 0.2f;

	public void Init(int numberData)
	{
		items[0].gameObject.SetActive(value: true);
		items[0].transform.localPosition = activePosition;
		items[0].transform.localRotation = Quaternion.Euler(Vector3.zero);
		items[0].Init(numberData);
		// The second item waits off to the side, switched off, until the first swipe.
		if (items.Length > 1)
		{
			items[1].transform.localPosition = inactivePosition;
			items[1].gameObject.SetActive(value: false);
		}
		activeIdx = 0;
		inActiveIdx = 1;
	}

	public void SwipeLeft(int newNumberData)
	{
		// The incoming item starts at inactivePosition and the outgoing one leaves to its mirror
		// with x negated, for example entering at x 10 while the old one moves to x -10.
		items[inActiveIdx].transform.localPosition = inactivePosition;
		items[inActiveIdx].gameObject.SetActive(value: true);
		items[inActiveIdx].Init(newNumberData);
		items[inActiveIdx].transform.localRotation = Quaternion.Euler(rotation);
		items[inActiveIdx].transform.DOLocalRotate(Vector3.zero, animLength);
		// The outgoing item stays active off to the side; the next swipe places it again before
		// reusing it.
		items[activeIdx].transform.DOLocalMove(new Vector3(0f - inactivePosition.x, inactivePosition.y, inactivePosition.z), animLength);
		items[activeIdx].transform.DOLocalRotate(-rotation, animLength);
		items[inActiveIdx].transform.DOLocalMove(activePosition, animLength);
		// Swapping lets the next swipe reuse the item that just left.
		int previousActiveIdx = activeIdx;
		activeIdx = inActiveIdx;
		inActiveIdx = previousActiveIdx;
	}

	public void SwipeRight(int newNumberData)
	{
		// The mirror of SwipeLeft: the incoming item enters from negated x and the outgoing one
		// leaves to inactivePosition.
		items[inActiveIdx].transform.localPosition = new Vector3(0f - inactivePosition.x, inactivePosition.y, inactivePosition.z);
		items[inActiveIdx].gameObject.SetActive(value: true);
		items[inActiveIdx].Init(newNumberData);
		items[inActiveIdx].transform.localRotation = Quaternion.Euler(-rotation);
		items[activeIdx].transform.DOLocalMove(inactivePosition, animLength);
		items[activeIdx].transform.DOLocalRotate(rotation, animLength);
		items[inActiveIdx].transform.DOLocalMove(activePosition, animLength);
		items[inActiveIdx].transform.DOLocalRotate(Vector3.zero, animLength);
		int previousActiveIdx = activeIdx;
		activeIdx = inActiveIdx;
		inActiveIdx = previousActiveIdx;
	}

	public void HideAnim()
	{
		items[activeIdx].HideAnim();
	}
}
