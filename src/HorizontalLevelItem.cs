/*
 * Fills one episode page of level buttons, numbered by numberData, from the player's current
 * level. Earlier episodes are all completed and later ones all locked. The current episode is
 * completed before the player's position, current at it and locked after it. Every button then
 * shows with a delay staggered by row.
 */
using UnityEngine;

public class HorizontalLevelItem : HorizontalScrollItem

{
	[SerializeField]
	private LevelButtonItem[] levels;

	public override void Init(int numberData)
	{
		scroll.Value = 0f;
		// Hiding both masks first means OnScrollValueChanged at value 0 fades the bottom mask in
		// from zero and leaves the top one hidden.
		maskTop.gameObject.SetActive(value: false);
		maskBot.gameObject.SetActive(value: false);
		OnScrollValueChanged();
		int currentLevel = DataController.PlayerData.GetCurrentLevel();
		int levelEpisode = LevelHelper.GetLevelEpisode(currentLevel);
		// For example, with numberInEpisode 4, buttons 1–3 are completed, button 4 is current and
		// the rest are locked.
		if (numberData == levelEpisode)
		{
			int numberInEpisode = LevelHelper.GetNumberInEpisode(currentLevel);
			int levelNumber = 0;
			for (int i = 0; i < levels.Length; i++)
			{
				levelNumber = i + 1;
				if (levelNumber < numberInEpisode)
				{
					levels[i].Init(i + 1, LevelButtonItem.State.Completed, numberData, string.Empty, string.Empty, string.Empty);
				}
				else if (levelNumber == numberInEpisode)
				{
					levels[i].Init(i + 1, LevelButtonItem.State.Current, numberData, string.Empty, string.Empty, string.Empty);
				}
				else
				{
					levels[i].Init(i + 1, LevelButtonItem.State.Locked, numberData, string.Empty, string.Empty, string.Empty);
				}
                // i / 5 is integer division, so rows of five share a delay: buttons 0–4 at 0.1s
                // and 5–9 at 0.13s.
                levels[i].Show(0.1f + i / 5 * 0.03f);
            }
		}
		else if (numberData > levelEpisode)
		{
			for (int j = 0; j < levels.Length; j++)
			{
				levels[j].Init(j + 1, LevelButtonItem.State.Locked, numberData, string.Empty, string.Empty, string.Empty);
                levels[j].Show(0.1f + j / 5 * 0.03f);
            }
		}
		else
		{
			for (int k = 0; k < levels.Length; k++)
			{
				levels[k].Init(k + 1, LevelButtonItem.State.Completed, numberData, string.Empty, string.Empty, string.Empty);
                levels[k].Show(0.1f + k / 5 * 0.03f);
            }
		}
	}

	public override void HideAnim()
	{
		base.HideAnim();
		for (int i = levels.Length - 1; i >= 0; i--)
		{
			levels[i].Hide(0f);
		}
	}
}
