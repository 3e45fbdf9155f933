/*
 * Fills the bonus window from bonus index 0. In the Closed state it loads the level
 * GetBonusLevel(0) returns from "bonus_1/" and shows its name key and a current/size progress
 * line. In any other state it initialises the tabs at 0, and when hiding from Opened it animates
 * the tab data out.
 */
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;

public class BonusWindow : WindowController
{
	[SerializeField]
	private TabController tabs;
	[SerializeField]
	private LocalizedTextPro3D textLabel;
	[SerializeField]
	private TextMeshPro textProgress;
	
	
	protected override void InitStateData(State currState)
	{
		if (currState == State.Closed)
		{
			Level level = DataController.Load(DataController.PlayerData.GetBonusLevel(0), "bonus_1/");
			textLabel.LocalizedKey = level.lvlNameKey;
			textProgress.text = (DataController.PlayerData.GetBonusLevel(0)) + "/" + DataController.PlayerData.GetBonusLevelSize(0); 
		}
		else
		{
			tabs.Init(0);
		}
	}

	protected override void HideStateData(State currState)
	{
		if (currState == State.Opened)
		{
			tabs.HideDataAnim();
		}
	}
}
