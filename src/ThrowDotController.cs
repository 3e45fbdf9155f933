using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The throwing of one gameplay controller: a fixed pool of dots, the queue of the next ones
/// below the circle (slot 0 at this object), the flight to the circle's edge and the dots on the
/// circle. The pool must hold every dot that can be on the circle at once, plus the queue.
/// </summary>
public class ThrowDotController : MonoBehaviour
{
	/// <summary>
	/// The dot being thrown, 1-based; after a loss, the dot that was lost.
	/// </summary>
	public static int currentThrow;
	/// <summary>
	/// Dots to throw in the level; 0 in endless, which has no last dot.
	/// </summary>
	public static int totalDots;

	const int QUEUE_SIZE = 3;
	const float QUEUE_GAP = 0.6f;
	const float QUEUE_MOVE_TIME = 0.1f;

	[SerializeField]
	private GameDot[] dots;

	private Transform circle;
	private readonly List<GameDot> free = new List<GameDot>();
	private int queuedCount;
	private readonly List<GameDot> queue = new List<GameDot>();
	private readonly List<GameDot> stuck = new List<GameDot>();
	private readonly List<float> stuckAngles = new List<float>();
	private GameDot flyingDot;
	private GameDot lostDot;

	public bool IsFlying
	{
		get { return flyingDot != null; }
	}

	public bool HasDot
	{
		get { return queue.Count > 0; }
	}

	/// <summary>
	/// Angles of the dots on the circle, in the circle's frame.
	/// </summary>
	public List<float> StuckAngles
	{
		get { return stuckAngles; }
	}

	public void Init(Transform circleTransform, float[] angles, int count)
	{
		circle = circleTransform;
		totalDots = count;
		currentThrow = 1;
		queue.Clear();
		stuck.Clear();
		stuckAngles.Clear();
		flyingDot = null;
		lostDot = null;
		free.Clear();
		free.AddRange(dots);
		queuedCount = 0;

		foreach (GameDot dot in dots)
		{
			dot.transform.DOKill();
			dot.gameObject.SetActive(false);
		}

		if (angles != null)
		{
			foreach (float angle in angles)
			{
				GameDot dot = TakeDot();
				if (dot == null)
					break;
				// Placed as a thrown dot would stick there: its up side faces the circle's centre.
				dot.transform.SetParent(circle, false);
				dot.transform.localPosition = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f) * GameplayController.DOT_ORBIT;
				dot.transform.localRotation = Quaternion.Euler(0f, 0f, angle + 90f);
				dot.SetLook(ColorsController.ID_STANDARD, 0);
				stuck.Add(dot);
				stuckAngles.Add(angle);
			}
		}

		FillQueue(false);
	}

	/// <summary>
	/// Throws the first dot of the queue; onLanded gets its angle on the circle once it has stuck
	/// (parented to the circle, so it turns with it).
	/// </summary>
	public void Throw(Action<float> onLanded)
	{
		flyingDot = queue[0];
		queue.RemoveAt(0);
		MoveQueue();
		FillQueue(true);

		Vector3 edge = circle.position + Vector3.down * (GameplayController.DOT_ORBIT * circle.lossyScale.y);
		flyingDot.transform.DOLocalMove(transform.InverseTransformPoint(edge), DataController.GameSettings.flightTime).OnComplete(() =>
		{
			flyingDot.transform.SetParent(circle, true);
			Vector3 p = flyingDot.transform.localPosition;
			onLanded(Mathf.Atan2(p.y, p.x) * Mathf.Rad2Deg);
		});
	}

	/// <summary>
	/// The landed dot stays on the circle.
	/// </summary>
	public void Stick(float angle)
	{
		stuck.Add(flyingDot);
		stuckAngles.Add(angle);
		flyingDot = null;
	}

	/// <summary>
	/// The landed dot hit another one: it is kept aside, red, until a revive returns it.
	/// </summary>
	public void Lose()
	{
		lostDot = flyingDot;
		flyingDot = null;
		lostDot.SetColor(ColorsController.ID_RED);
	}

	/// <summary>
	/// Takes the lost dot off the circle and puts it back at the front of the queue.
	/// </summary>
	public void ReturnLostDot()
	{
		if (lostDot == null)
			return;
		lostDot.transform.DOKill();
		lostDot.transform.SetParent(transform, false);
		lostDot.transform.localRotation = Quaternion.identity;
		lostDot.transform.localPosition = Slot(0);
		lostDot.transform.localScale = Vector3.zero;
		lostDot.transform.DOScale(Vector3.one, QUEUE_MOVE_TIME);
		lostDot.SetLook(ColorsController.ID_STANDARD, DotNumber(currentThrow));
		queue.Insert(0, lostDot);
		lostDot = null;
		MoveQueue();
	}

	/// <summary>
	/// The oldest dot on the circle leaves it and goes back to the pool.
	/// </summary>
	public void DropOldest()
	{
		GameDot dot = stuck[0];
		stuck.RemoveAt(0);
		stuckAngles.RemoveAt(0);
		free.Add(dot);
		dot.transform.DOScale(Vector3.zero, QUEUE_MOVE_TIME).OnComplete(() => dot.gameObject.SetActive(false));
	}

	public void ColorStuck(int colorId)
	{
		foreach (GameDot dot in stuck)
			dot.SetColor(colorId);
	}

	void FillQueue(bool animate)
	{
		while (queue.Count < QUEUE_SIZE && (totalDots == 0 || queuedCount < totalDots))
		{
			GameDot dot = TakeDot();
			if (dot == null)
			{
				Debug.LogError("ThrowDotController: the dot pool is too small");
				return;
			}
			queuedCount++;
			dot.SetLook(ColorsController.ID_STANDARD, DotNumber(queuedCount));
			dot.transform.localPosition = Slot(queue.Count);
			if (animate)
			{
				dot.transform.localScale = Vector3.zero;
				dot.transform.DOScale(Vector3.one, QUEUE_MOVE_TIME);
			}
			queue.Add(dot);
		}
	}

	void MoveQueue()
	{
		for (int i = 0; i < queue.Count; i++)
			queue[i].transform.DOLocalMove(Slot(i), QUEUE_MOVE_TIME);
	}

	GameDot TakeDot()
	{
		if (free.Count == 0)
			return null;
		GameDot dot = free[0];
		free.RemoveAt(0);
		dot.transform.DOKill();
		dot.transform.SetParent(transform, false);
		dot.transform.localRotation = Quaternion.identity;
		dot.transform.localScale = Vector3.one;
		dot.gameObject.SetActive(true);
		return dot;
	}

	/// <summary>
	/// The number a dot shows: in a level the dots left counting itself, in endless its order.
	/// </summary>
	static int DotNumber(int throwNumber)
	{
		return totalDots > 0 ? totalDots - throwNumber + 1 : throwNumber;
	}

	static Vector3 Slot(int index)
	{
		return new Vector3(0f, -index * QUEUE_GAP, 0f);
	}
}
