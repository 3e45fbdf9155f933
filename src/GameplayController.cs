using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// One game mode on the screen: the turning circle, its dots and the throws. A thrown dot that
/// lands closer than MIN_ANGLE to a dot already on the circle is lost.
/// </summary>
public abstract class GameplayController : MonoBehaviour
{
	/// <summary>
	/// Radius of a dot, and distance of a stuck dot's centre from the circle's centre (circle units).
	/// </summary>
	public const float DOT_RADIUS = 0.22f;
	public const float DOT_ORBIT = 2.2f;
	/// <summary>
	/// Two dots on the orbit touch when their angles are closer than this: 2 asin(r / R), about 11.5.
	/// </summary>
	public static readonly float MIN_ANGLE = 2f * Mathf.Asin(DOT_RADIUS / DOT_ORBIT) * Mathf.Rad2Deg;

	const string CIRCLE_SPRITE = "circle";
	/// <summary>
	/// Time to see the full or broken circle before the screen is told.
	/// </summary>
	const float RESULT_DELAY = 0.5f;

	[SerializeField]
	protected Transform circle;
	[SerializeField]
	private tk2dSprite circleSprite;
	[SerializeField]
	protected ThrowDotController thrower;

	protected int level;
	protected Level levelData;
	protected float speedFactor;
	protected float timePlayed;
	private bool isMoving;
	private bool isOver;
	private float speedClock;
	private bool hasPendingLanding;
	private float pendingAngle;

	/// <summary>
	/// The level's number of dots to throw (0 in endless).
	/// </summary>
	public abstract int GetDotCount { get; }

	/// <summary>
	/// Level -1 is endless.
	/// </summary>
	public virtual void Init(int level, Level data)
	{
		StopAllCoroutines();
		this.level = level;
		levelData = data;
		speedFactor = 1f;
		timePlayed = 0f;
		speedClock = 0f;
		isMoving = false;
		isOver = false;
		hasPendingLanding = false;

		circle.localRotation = Quaternion.identity;
		circleSprite.SetSprite(ScreenManager.Instance.darkThemeMenuController.getInGameCollection(), CIRCLE_SPRITE);
		thrower.Init(circle, data.angles, data.dots);
	}

	/// <summary>
	/// Shows the level's hint once; false when there is none to show.
	/// </summary>
	public bool ShowTutorial(DialogController.DialogAction onClose)
	{
		TutorialItem hint = DataController.Tutorials.GetTutorialAtLevel(level);
		if (hint == null || DataController.PlayerData.WasTutorialSeen(level))
			return false;

		ScreenManager.Instance.dialogController.ShowText(onClose, BaseDialog.ResultState.Negative,
			LanguageManager.Instance.GetTextValue(hint.localizedKeyTextTitle),
			LanguageManager.Instance.GetTextValue(hint.localizedKeyText));
		return true;
	}

	/// <summary>
	/// Starts or stops the circle and the throwing; a finished run does not start again.
	/// </summary>
	public void SetMove(bool move)
	{
		isMoving = move && !isOver;
		if (isMoving && hasPendingLanding)
		{
			hasPendingLanding = false;
			Resolve(pendingAngle);
		}
	}

	public void OnClick()
	{
		if (!isMoving || thrower.IsFlying || !thrower.HasDot)
			return;

		SoundManager.Instance.PlaySound(SoundManager.Instance.soundPin);
		thrower.Throw(OnDotLanded);
		DataController.ProcessSpecialUnlock(DataController.SpecialUnlockTypes.THROW_PIN, 1);
		OnDotThrown();
	}

	public void ReturnDotArcade()
	{
		ReturnDot();
	}

	public void ReturnDotEndless()
	{
		ReturnDot();
	}

	/// <summary>
	/// The rule: a dot at this angle collides with the dots at these angles (degrees, any range).
	/// </summary>
	public static bool Collides(float angle, IList<float> angles, float minAngle)
	{
		for (int i = 0; i < angles.Count; i++)
		{
			if (Mathf.Abs(Mathf.DeltaAngle(angle, angles[i])) < minAngle)
				return true;
		}
		return false;
	}

	public static bool Collides(float angle, IList<float> angles)
	{
		return Collides(angle, angles, MIN_ANGLE);
	}

	void Update()
	{
		if (!isMoving)
			return;
		speedClock += Time.deltaTime;
		timePlayed += Time.deltaTime;
		circle.Rotate(0f, 0f, CurrentSpeed() * speedFactor * Time.deltaTime);
	}

	float CurrentSpeed()
	{
		float[] speeds = levelData.speeds;
		if (speeds == null || speeds.Length == 0)
			return 0f;
		if (speeds.Length == 1 || levelData.speedTime <= 0f)
			return speeds[0];
		return speeds[(int)(speedClock / levelData.speedTime) % speeds.Length];
	}

	void OnDotLanded(float angle)
	{
		// A dot that lands while the game is paused is judged when play goes on.
		if (!isMoving)
		{
			hasPendingLanding = true;
			pendingAngle = angle;
			return;
		}
		Resolve(angle);
	}

	void Resolve(float angle)
	{
		if (Collides(angle, thrower.StuckAngles))
		{
			isOver = true;
			isMoving = false;
			thrower.Lose();
			SoundManager.Instance.PlaySound(SoundManager.Instance.soundCircleLose);
			StartCoroutine(ReportDelayed(ReportLoss));
		}
		else
		{
			thrower.Stick(angle);
			SoundManager.Instance.PlaySound(SoundManager.Instance.soundPinJoin);
			OnDotStuck();
		}
	}

	/// <summary>
	/// The last dot stuck: the circle stops and turns green, then the screen shows the win.
	/// </summary>
	protected void Win()
	{
		isOver = true;
		isMoving = false;
		thrower.ColorStuck(ColorsController.ID_GREEN);
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundCircleWin);
		StartCoroutine(ReportDelayed(ScreenManager.Instance.GetGameScreen.SetWin));
	}

	IEnumerator ReportDelayed(Action report)
	{
		yield return new WaitForSeconds(RESULT_DELAY);
		report();
	}

	void ReturnDot()
	{
		thrower.ReturnLostDot();
		isOver = false;
		// The revive locked the input for its dialog.
		ScreenGameplay.INPUT_LOCK = false;
		OnDotReturned();
		SetMove(true);
	}

	/// <summary>
	/// A dot has left (ThrowDotController.currentThrow is the one in flight).
	/// </summary>
	protected abstract void OnDotThrown();

	/// <summary>
	/// The dot in flight stuck; move currentThrow on, or Win() after the last one.
	/// </summary>
	protected abstract void OnDotStuck();

	/// <summary>
	/// Tells the game screen that the run is lost.
	/// </summary>
	protected abstract void ReportLoss();

	/// <summary>
	/// The lost dot is back in the queue after a revive.
	/// </summary>
	protected abstract void OnDotReturned();
}
