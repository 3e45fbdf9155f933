/*
 * A panel that switches between a closed and an opened layout, either instantly or animated.
 * SetState is the one entry point. It changes the height of a sliced sprite, swaps which of two
 * child state objects is active, moves a button and a blocker sprite, and changes the button icon.
 * Subclasses supply the panel content through InitStateData and HideStateData. Animated changes
 * run as coroutines kept in stateAnimation, so a later SetState can stop one partway through.
 * Opening hides buttons on the main screen, and closing brings them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class WindowController : MonoBehaviour
{
	public enum State
	{
		Closed,
		Opened
	}

	/// <summary>
	/// Used as the window height and, divided by 100 and negated, as the button's local Y. For
	/// example, a height of 250 puts the button at y = -2.5.
	/// </summary>
	[SerializeField]
	private float closedWindowSizeY;

	[SerializeField]
	private float openedWindowSizeY;

	[SerializeField]
	protected tk2dSlicedSprite window;

	[SerializeField]
	private AnimationController goOpenedState;

	[SerializeField]
	private AnimationController goClosedState;

	[SerializeField]
	private tk2dSprite sprBlocker;

	[SerializeField]
	private GameObject goButton;

	[SerializeField]
	protected tk2dBaseSprite sprButtonIcon;

	[SerializeField]
	private string imgIconClosed;

	[SerializeField]
	private string imgIconOpen;

	[SerializeField]
	private WindowItem crossPromoItem;

	public Action onOpenFinished;

	public static bool isSomeWindowOpen = false;

	protected State currState;

	/// <summary>
	/// Handle of the running animated transition; only animated SetState calls assign it.
	/// </summary>
	private Coroutine stateAnimation;

	public State CurrentState
	{
		get
		{
			return currState;
		}
	}

	/// <summary>
	/// Applies the state without animation, so the first layout appears at once.
	/// </summary>
	public void Init(State state)
	{
		SetState(state);
	}

	public void SetState(State s, bool animate = false)
	{
		// State is stored before any animation starts, so CurrentState and the next tap already
		// see the target state while the tween is still running. An animation still running stops,
		// so it does not finish in the state it started for.
		currState = s;
		if (stateAnimation != null)
		{
			StopCoroutine(stateAnimation);
		}
		if (currState == State.Closed)
		{
			if (animate)
			{
				stateAnimation = StartCoroutine(AnimToClose());
				return;
			}
			window.dimensions = new Vector2(window.dimensions.x, closedWindowSizeY);
			goOpenedState.gameObject.SetActive(false);
			goClosedState.gameObject.SetActive(true);
			InitStateData(currState);
			// This Show coroutine is not stored in stateAnimation, so a later SetState cannot stop
			// it.
			StartCoroutine(goClosedState.Show());
			if (sprBlocker != null)
			{
				sprBlocker.gameObject.SetActive(false);
			}
			if (goButton != null)
			{
				goButton.transform.localPosition = new Vector3(goButton.transform.localPosition.x, (0f - closedWindowSizeY) / 100f, goButton.transform.localPosition.z);
			}
			if (sprButtonIcon != null)
			{
				sprButtonIcon.SetSprite(imgIconClosed);
			}
		}
		else if (animate)
		{
			stateAnimation = StartCoroutine(AnimToOpen());
		}
		else
		{
			window.dimensions = new Vector2(window.dimensions.x, openedWindowSizeY);
			goOpenedState.gameObject.SetActive(true);
			InitStateData(currState);
			goClosedState.gameObject.SetActive(false);
			StartCoroutine(goOpenedState.Show());
			if (sprBlocker != null)
			{
				sprBlocker.gameObject.SetActive(true);
			}
			if (goButton != null)
			{
				goButton.transform.localPosition = new Vector3(goButton.transform.localPosition.x, (0f - openedWindowSizeY) / 100f, goButton.transform.localPosition.z);
			}
			if (sprButtonIcon != null)
			{
				sprButtonIcon.SetSprite(imgIconOpen);
			}
		}
	}

	/// <summary>
	/// The height tween, button move and blocker fade start together and are not awaited. Once the
	/// opened content has hidden, the children are swapped and the closed content shown. After a
	/// 0.15 s pause the main-screen buttons return: the special offer button if its ID is not -1,
	/// otherwise the lucky wheel button when online and allowed. The night theme and settings
	/// buttons are always shown again.
	/// </summary>
	private IEnumerator AnimToClose()
	{
		DOTween.To(() => window.dimensions, delegate(Vector2 x)
		{
			window.dimensions = x;
		}, new Vector2(window.dimensions.x, closedWindowSizeY), 0.4f);
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundDialogIn);
		if (goButton != null)
		{
			goButton.transform.DOLocalMoveY((0f - closedWindowSizeY) / 100f, 0.4f);
		}
		if (sprBlocker != null)
		{
			sprBlocker.DOFade(0f, 0.4f);
		}
		HideStateData(State.Opened);
		// Stopping this coroutine does not stop the DOTween tweens already started above; they run
		// on until they finish.
		yield return StartCoroutine(goOpenedState.Hide());
		goOpenedState.gameObject.SetActive(false);
		goClosedState.gameObject.SetActive(true);
		InitStateData(currState);
		if (sprButtonIcon != null)
		{
			sprButtonIcon.SetSprite(imgIconClosed);
		}
		yield return StartCoroutine(goClosedState.Show());
		if (sprBlocker != null)
		{
			// The blocker is turned off only after the closed content has finished showing, so it
			// stays in place for the whole transition.
			sprBlocker.gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(0.15f);
		if (ScenesManager.SpecialOfferToShowID != -1)
		{
			ScreenManager.Instance.GetMainScreen.ShowSpecialOfferButton(ScenesManager.SpecialOfferToShowID);
		}
		else if (NetworkTools.i.INTERNET && ShopWindow.CanShowLuckyWheel())
		{
			ScreenManager.Instance.GetMainScreen.ShowLuckyWheelButton();
		}
		ScreenManager.Instance.GetMainScreen.ShowNightThemeButton(null);
		ScreenManager.Instance.GetMainScreen.ShowSettingsButton(null);
	}

	private IEnumerator AnimToOpen()
	{
		DOTween.To(() => window.dimensions, delegate(Vector2 x)
		{
			window.dimensions = x;
		}, new Vector2(window.dimensions.x, openedWindowSizeY), 0.4f).OnComplete(delegate
		{
			if (onOpenFinished != null)
			{
				onOpenFinished();
			}
		});
		(ScreenManager.Instance.activeScreenObject as ScreenMain).HideSettingsButton();
		(ScreenManager.Instance.activeScreenObject as ScreenMain).HideNightThemeButton();
		(ScreenManager.Instance.activeScreenObject as ScreenMain).HideSpecialOfferButton();
		(ScreenManager.Instance.activeScreenObject as ScreenMain).HideLuckyWheelButton();
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundDialogIn);
		if (goButton != null)
		{
			goButton.transform.DOLocalMoveY((0f - openedWindowSizeY) / 100f, 0.4f);
		}
		if (sprBlocker != null)
		{
			sprBlocker.gameObject.SetActive(true);
			// Alpha is set to 0 first so that the fade always rises from fully transparent, even
			// if the blocker was still visible.
			sprBlocker.color = Util.SetAlphaColor(sprBlocker, 0f);
			sprBlocker.DOFade(1f, 0.4f);
		}
		HideStateData(State.Closed);
		yield return StartCoroutine(goClosedState.Hide());
		goClosedState.gameObject.SetActive(false);
		goOpenedState.gameObject.SetActive(true);
		InitStateData(currState);
		if (sprButtonIcon != null)
		{
			sprButtonIcon.SetSprite(imgIconOpen);
		}
		yield return StartCoroutine(goOpenedState.Show());
	}

	/// <summary>
	/// Taps are ignored while IsScrolling is true. Because currState changes at once, a second tap
	/// during an animation reverses it.
	/// </summary>
	public virtual void OnButtonClicked()
	{
		if (!SubScreenController.IsScrolling)
		{
			if (currState == State.Closed)
			{
				SetState(State.Opened, true);
			}
			else
			{
				SetState(State.Closed, true);
			}
		}
	}

	/// <summary>
	/// Called after the child object for the target state has been activated, in both instant and
	/// animated changes.
	/// </summary>
	protected abstract void InitStateData(State currState);

	/// <summary>
	/// Only animated transitions call this, passing the state being left, before that state's Hide
	/// runs.
	/// </summary>
	protected abstract void HideStateData(State currState);
}
