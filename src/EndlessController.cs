using UnityEngine;

/// <summary>
/// Endless: dots never run out, each one stuck scores a point and speeds the circle up a little,
/// and the first lost dot ends the run (the result screen keeps the top score).
/// </summary>
public class EndlessController : GameplayController
{
	/// <summary>
	/// Past this many dots on the circle the oldest one leaves it, so a run can go on.
	/// </summary>
	const int DOTS_ON_CIRCLE = 16;

	private int score;

	public override int GetDotCount
	{
		get { return levelData.dots; }
	}

	public override void Init(int level, Level data)
	{
		base.Init(level, data);
		score = 0;
		ScreenManager.Instance.GetGameScreen.SetScoreText(score);
		DataController.PlayerData.EndlessPlayIncreaseCount();
	}

	protected override void OnDotThrown()
	{
	}

	protected override void OnDotStuck()
	{
		score++;
		ThrowDotController.currentThrow++;
		if (thrower.StuckAngles.Count > DOTS_ON_CIRCLE)
			thrower.DropOldest();
		speedFactor = Mathf.Min(1f + score * DataController.GameSettings.endlessSpeedStep, DataController.GameSettings.endlessSpeedMax);
		ScreenManager.Instance.GetGameScreen.SetScoreText(score);
	}

	protected override void ReportLoss()
	{
		ScreenManager.Instance.GetGameScreen.SetEndlessOver(score, timePlayed);
	}

	protected override void OnDotReturned()
	{
	}
}
