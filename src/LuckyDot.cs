/*
 * Awake records the dot's parent and local position. LaunchDot tweens the dot to local y -0.57
 * over 0.15 s, then shows the stick, reparents the dot to circleTransform while keeping its world
 * pose, and calls onComplete, which must not be null. RestartDot reverses this.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class LuckyDot : MonoBehaviour
{
	public Transform circleTransform;
	public MeshRenderer stick;
	private CircleCollider2D colliderDot;
	Tweener tweener;

	private Vector3 originalPosition;
	private Transform originalParent;
	
	private void Awake()
	{
		colliderDot = GetComponent<CircleCollider2D>();
		originalParent = transform.parent;
		originalPosition = transform.localPosition;
	}

	void Start()
	{
	}

	public void RestartDot()
	{
		stick.enabled = false;
		// The world pose is kept, so the local rotation and position set next are what restore the
		// original placement.
		transform.SetParent(originalParent,true);
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		transform.localPosition = originalPosition;
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		Debug.Log("Hit");
	}

	public void LaunchDot(Action onComplete)
	{
		transform.DOLocalMoveY(-0.57f, 0.15f).OnComplete(() =>
		{
			stick.enabled = true;
			transform.SetParent(circleTransform,true);
			onComplete();
		});
	}
}
