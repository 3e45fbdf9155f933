using UnityEngine;

/// <summary>
/// Arcade and bonus levels: a fixed number of dots to throw; the last one stuck wins the level.
/// </summary>
public class ArcadeController : GameplayController
{
	public override int GetDotCount
	{
		get { return levelData.dots; }
	}

	public override void Init(int level, Level data)
	{
		base.Init(level, data);
		ScreenManager.Instance.GetGameScreen.SetRemainingPins(data.dots);
	}

	protected override void OnDotThrown()
	{
		ScreenManager.Instance.GetGameScreen.SetRemainingPins(ThrowDotController.totalDots - ThrowDotController.currentThrow);
	}

	protected override void OnDotStuck()
	{
		if (ThrowDotController.currentThrow >= ThrowDotController.totalDots)
			Win();
		else
			ThrowDotController.currentThrow++;
	}

	protected override void ReportLoss()
	{
		ScreenManager.Instance.GetGameScreen.SetLose();
	}

	protected override void OnDotReturned()
	{
		ScreenManager.Instance.GetGameScreen.SetRemainingPins(ThrowDotController.totalDots - ThrowDotController.currentThrow + 1);
	}
}
