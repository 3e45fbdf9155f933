using System.Collections;
using UnityEngine;

/// <summary>
/// What a dialog hands back when one of its buttons closes it.
/// </summary>
public delegate void DialogCallback(BaseDialog.ResultState result);

/// <summary>
/// Base of every dialog that DialogController shows. The dialog stays switched off until Show,
/// is Active (takes taps) from Show until Hide, and switches itself off once its hide animation
/// has played.
/// </summary>
public abstract class BaseDialog : MonoBehaviour
{
	public enum ResultState
	{
		Positive,
		Negative,
		Continue,
		Menu,
		Dialog,
		Instructions,
		About,
		PositiveStarsRate,
		PositiveStarsDontRate,
		Revive,
		Revive_Ad,
		Lives_Video,
		Lives_Coins,
		Lives_Inapp
	}

	public enum State
	{
		Hidden,
		Active,
		Hiding
	}

	/// <summary>
	/// The dialog's look in and out; without one the dialog simply appears and disappears.
	/// </summary>
	[SerializeField]
	protected AnimationController animationController;

	/// <summary>
	/// Set by Show; the buttons call it with their result.
	/// </summary>
	protected DialogCallback onClickAction;

	private State currState = State.Hidden;
	private Coroutine hideCoroutine;

	public State CurrState
	{
		get { return currState; }
	}

	public abstract void SetMessage(string message);

	public abstract void SetTitle(string title);

	/// <summary>
	/// Called once by DialogController.Awake, after it has switched every dialog on (so each got
	/// its Awake): the dialog then waits hidden for its first Show.
	/// </summary>
	public virtual void OnStart()
	{
		currState = State.Hidden;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Everything before the animation runs at once, when the caller starts this coroutine, so
	/// texts set right after StartCoroutine land on a live dialog.
	/// </summary>
	public virtual IEnumerator Show(DialogCallback callback)
	{
		onClickAction = callback;
		// A hide still running (the same dialog asked for again) must not switch it off later.
		if (hideCoroutine != null)
		{
			StopCoroutine(hideCoroutine);
			hideCoroutine = null;
		}
		// The object must be active before any coroutine is started on it.
		gameObject.SetActive(true);
		currState = State.Active;
		OnShow();

		if (animationController != null)
		{
			yield return StartCoroutine(animationController.Show());
		}
	}

	protected virtual void OnShow()
	{
	}

	/// <summary>
	/// Stops taking taps, plays the hide animation and switches the dialog off when it has played.
	/// Returns the animation's length in seconds.
	/// </summary>
	public virtual float Hide()
	{
		float duration = GetHideDuration();
		if (!gameObject.activeInHierarchy)
		{
			currState = State.Hidden;
			gameObject.SetActive(false);
			return 0f;
		}

		currState = State.Hiding;
		hideCoroutine = StartCoroutine(HideCoroutine(duration));
		return duration;
	}

	private IEnumerator HideCoroutine(float duration)
	{
		if (animationController != null)
		{
			StartCoroutine(animationController.Hide());
		}
		// Waits the same time as DialogController, so the dialog is off before the next one shows.
		yield return new WaitForSeconds(duration);

		hideCoroutine = null;
		currState = State.Hidden;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The time AnimationController.Hide takes: its longest item, or with the flash transition the
	/// flash delay plus the longer of the flash fade-in and the items left.
	/// </summary>
	private float GetHideDuration()
	{
		if (animationController == null)
		{
			return 0f;
		}

		float longestItem = 0f;
		foreach (AnimatedItem item in animationController.animatedItems)
		{
			if (item.TimeDurationOut() > longestItem)
			{
				longestItem = item.TimeDurationOut();
			}
		}

		if (!animationController.transitionFlashAnimation)
		{
			return longestItem;
		}

		float delay = animationController.afterTransitionFlashAnimationDelayOut;
		return Mathf.Max(delay, 0f) + Mathf.Max(animationController.transitionFlashAnimationTimeIn, longestItem - delay);
	}
}
