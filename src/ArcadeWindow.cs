/*
 * Fills the arcade window from the player's current level. In the Closed state it writes the stage
 * label and the in-episode progress text. In any other state it initialises the wheel for the
 * current episode, and when hiding from Opened it animates the wheel content out.
 */
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;

public class ArcadeWindow : WindowController
{
	[SerializeField]
	private WheelPanel wheel;
	[SerializeField]
	private LocalizedTextPro3D textStage;
	[SerializeField]
	private TextMeshPro textProgress;

	protected override void InitStateData(State currState)
	{
		if (currState == State.Closed)
		{
			textStage.textObject.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Map.Stage") + " " + LevelHelper.GetLevelEpisode(DataController.PlayerData.GetCurrentLevel());
			textProgress.text = LevelHelper.GetNumberInEpisode(DataController.PlayerData.GetCurrentLevel()) + "/60"; 
		}
		else
		{
			wheel.Init(LevelHelper.GetLevelEpisode(DataController.PlayerData.GetCurrentLevel()));
		}
	}

	protected override void HideStateData(State currState)
	{
		if (currState == State.Opened)
		{
			wheel.HideContentAnim();
		}
	}
}
