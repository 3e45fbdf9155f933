using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The wheel of the lucky wheel dialog: a circle cut into equal prize sectors that turns at a
/// steady speed. A spin throws the LuckyDot onto it; the sector under the dot where it sticks pays
/// its coins. After the first spin a rewarded video (when there is one) is offered for one more.
/// </summary>
public class LuckyWheelController : MonoBehaviour
{
	/// <summary>
	/// Coins of each sector, counter-clockwise from the circle's local +X axis: with 8 sectors,
	/// sector i spans i * 45 to (i + 1) * 45 degrees.
	/// </summary>
	public static readonly int[] PRIZES = { 20, 50, 30, 100, 20, 150, 40, 250 };

	private enum WheelState
	{
		Ready,
		Throwing,
		Won
	}

	/// <summary>
	/// The turning circle; it holds the sector labels and, once landed, the dot.
	/// </summary>
	[SerializeField]
	private Transform circle;

	/// <summary>
	/// Its circleTransform must be the circle above.
	/// </summary>
	[SerializeField]
	private LuckyDot luckyDot;

	/// <summary>
	/// One label per sector, children of the circle; placed and filled by Prepare.
	/// </summary>
	[SerializeField]
	private TMPro.TextMeshPro[] sectorTexts;

	[SerializeField]
	private float labelRadius = 1.2f;

	/// <summary>
	/// Degrees per second, counter-clockwise.
	/// </summary>
	[SerializeField]
	private float rotationSpeed = 150f;

	[SerializeField]
	private GameObject spinButton;

	[SerializeField]
	private GameObject secondTryButton;

	/// <summary>
	/// Shows the coins won ("+100").
	/// </summary>
	[SerializeField]
	private TMPro.TextMeshPro prizeText;

	/// <summary>
	/// Optional: coins flying from the prize text to the menu's coin counter.
	/// </summary>
	[SerializeField]
	private ParticleAttractor coinParticles;

	/// <summary>
	/// How long the prize stays on screen before the wheel closes by itself.
	/// </summary>
	[SerializeField]
	private float closeDelay = 2f;

	private WheelState state = WheelState.Ready;
	private float angle;
	private bool dotThrown;
	private bool secondTryUsed;
	private Action onFinished;

	public bool IsThrowing
	{
		get { return state == WheelState.Throwing; }
	}

	private void Update()
	{
		angle += rotationSpeed * Time.deltaTime;
		if (angle >= 360f)
		{
			angle -= 360f;
		}
		circle.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
	}

	/// <summary>
	/// Called when the dialog shows: a fresh wheel with the dot back in its slot and one spin.
	/// </summary>
	public void Prepare(Action onFinished)
	{
		this.onFinished = onFinished;
		secondTryUsed = false;
		LayoutSectors();
		ResetThrow();
	}

	public void Spin()
	{
		if (state != WheelState.Ready)
		{
			return;
		}
		state = WheelState.Throwing;
		spinButton.SetActive(false);
		secondTryButton.SetActive(false);
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundPin);

		dotThrown = true;
		luckyDot.LaunchDot(OnDotLanded);
	}

	/// <summary>
	/// A rewarded video watched to the end while the wheel shows: one more spin.
	/// </summary>
	public void SecondTry()
	{
		if (state != WheelState.Won || secondTryUsed)
		{
			return;
		}
		secondTryUsed = true;
		ResetThrow();
	}

	public void WatchVideoForSecondTry()
	{
		if (state != WheelState.Won || secondTryUsed)
		{
			return;
		}
		AdsController.Instance.ShowRewardedVideo();
	}

	private void ResetThrow()
	{
		if (dotThrown)
		{
			luckyDot.RestartDot();
			dotThrown = false;
		}
		state = WheelState.Ready;
		spinButton.SetActive(true);
		secondTryButton.SetActive(false);
		prizeText.gameObject.SetActive(false);
	}

	private void OnDotLanded()
	{
		int coins = PRIZES[GetSectorUnderDot()];
		Debug.Log("Lucky wheel prize: " + coins + " coins");
		state = WheelState.Won;

		prizeText.text = "+" + coins;
		prizeText.gameObject.SetActive(true);
		PayCoins(coins);
		DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.LUCKY_SPIN, 1, true);

		// The dialog may have been closed (back key) while the dot was in the air.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		if (!secondTryUsed && NetworkTools.i.INTERNET && AdsController.Instance.HasRewardedVideo())
		{
			secondTryButton.SetActive(true);
		}
		else
		{
			StartCoroutine(FinishAfterDelay());
		}
	}

	private IEnumerator FinishAfterDelay()
	{
		yield return new WaitForSeconds(closeDelay);
		if (onFinished != null)
		{
			onFinished();
		}
	}

	/// <summary>
	/// The sector under the dot: the dot's direction from the circle's centre, less the circle's
	/// own turn (the circle's parent is not rotated).
	/// </summary>
	private int GetSectorUnderDot()
	{
		Vector3 direction = luckyDot.transform.position - circle.position;
		float localAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - angle;
		localAngle %= 360f;
		if (localAngle < 0f)
		{
			localAngle += 360f;
		}
		int sector = (int)(localAngle / (360f / PRIZES.Length));
		return Mathf.Clamp(sector, 0, PRIZES.Length - 1);
	}

	/// <summary>
	/// Puts each label in the middle of its sector, reading outwards, with its coins.
	/// </summary>
	private void LayoutSectors()
	{
		float step = 360f / PRIZES.Length;
		for (int i = 0; i < sectorTexts.Length && i < PRIZES.Length; i++)
		{
			float middle = (i + 0.5f) * step;
			float radians = middle * Mathf.Deg2Rad;
			sectorTexts[i].transform.localPosition = new Vector3(Mathf.Cos(radians) * labelRadius, Mathf.Sin(radians) * labelRadius, 0f);
			sectorTexts[i].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, middle - 90f));
			sectorTexts[i].text = PRIZES[i] + string.Empty;
		}
	}

	/// <summary>
	/// On the menu the coin counter counts up (and saves); elsewhere the coins are added at once.
	/// </summary>
	private void PayCoins(int coins)
	{
		SoundManager.Instance.PlayCoinSounds(0.9f);
		ScreenMain main = ScreenManager.Instance.activeScreenObject as ScreenMain;
		if (main != null && main.gameObject.activeInHierarchy)
		{
			// Run by the menu screen, so closing the wheel does not cut the count short.
			main.StartCoroutine(main.AddCoinsAnimation(coins));
			if (coinParticles != null)
			{
				coinParticles.StartParticleAttraction(prizeText.transform.position, main.coinIcon.transform.position);
			}
		}
		else
		{
			DataController.shopData.coins += coins;
			DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.COINS_COLLECT, coins, false);
			DataController.SavePlayer();
			ScreenManager.Instance.activeScreenObject.ReloadCoinsAndLivesIndicator();
		}
	}
}
