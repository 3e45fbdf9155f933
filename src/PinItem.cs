using DG.Tweening;
using UnityEngine;

/// <summary>
/// One pin of the pins page: the pin's sprite, the lock drawn over it while it is locked and the
/// frame of the selected pin. SubScreenPins finds a tapped pin by this object's name.
/// </summary>
public class PinItem : MonoBehaviour
{
	public tk2dSprite pinSprite;
	/// <summary>
	/// The lock, on a child object: it pulses while a special pin waits to be revealed.
	/// </summary>
	public MeshRenderer itemLockMesh;
	public MeshRenderer pinSpriteMesh;

	/// <summary>
	/// Shown around the selected pin only.
	/// </summary>
	[SerializeField]
	private GameObject selectedFrame;

	private const float ShowHideTime = 0.2f;
	private const float PulseScale = 1.15f;
	private const float PulseTime = 0.5f;

	private bool pulsing;
	private bool hidden;
	private bool scaleKnown;
	private Vector3 shownScale = Vector3.one;

	/// <summary>
	/// The pin's button: the pins section takes the tapped pin by this object's name.
	/// </summary>
	public void OnPinClicked()
	{
		if (SubScreenController.IsScrolling)
		{
			return;
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		ScreenManager.Instance.GetMainScreen.subScreens.GetScreenPins.SelectedPin(name);
	}

	public void SetGraphics(bool selected)
	{
		selectedFrame.SetActive(selected);
	}

	/// <summary>
	/// A special pin unlocked but not yet looked at: its lock pulses until it is selected. Called on
	/// every refresh, so a running pulse is left alone.
	/// </summary>
	public void AnimateSpecialPin()
	{
		if (pulsing)
		{
			return;
		}
		pulsing = true;
		Transform lockTransform = itemLockMesh.transform;
		lockTransform.DOKill();
		lockTransform.localScale = Vector3.one;
		lockTransform.DOScale(PulseScale, PulseTime).SetLoops(-1, LoopType.Yoyo);
	}

	public void StopAnimateSpecialPin()
	{
		if (!pulsing)
		{
			return;
		}
		pulsing = false;
		itemLockMesh.transform.DOKill();
		itemLockMesh.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Scrolling calls Show or Hide for every pin on each move, so only a change starts a tween.
	/// </summary>
	public void Show(float delay)
	{
		if (!hidden)
		{
			return;
		}
		hidden = false;
		transform.DOKill();
		transform.DOScale(shownScale, ShowHideTime).SetDelay(delay).SetEase(Ease.OutBack);
	}

	public void Hide(float delay)
	{
		if (hidden)
		{
			return;
		}
		if (!scaleKnown)
		{
			shownScale = transform.localScale;
			scaleKnown = true;
		}
		hidden = true;
		transform.DOKill();
		transform.DOScale(0f, ShowHideTime).SetDelay(delay);
	}
}
