using DG.Tweening;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;

/// <summary>
/// Bonus-level page in rows of five; a localized unlock hint row is inserted before each border
/// level the player has not reached yet.
/// </summary>
public class HorizontalBonusLevelItem : HorizontalScrollItem
{
	[SerializeField]
	private LevelButtonItem[] levels;

	[SerializeField]
	private LocalizedTextPro3D[] texts;

	private int textLength;

	/// <summary>
	/// borders[k] is the 1-based bonus level that starts group k; that group opens at currentLevel
	/// unlockLvls[k]. Both arrays must keep the same length.
	/// </summary>
	public static int[] borders = new int[6]
	{
		6,
		16,
		26,
		36,
		46,
		56
	};

	public static int[] unlockLvls = new int[6]
	{
		21,
		31,
		41,
		51,
		61,
		81
	};

	private bool checkMask;

	public override void Init(int numberData)
	{
		// Hints are culled by screen height only for Russian, where Update runs.
		checkMask = (DataController.PlayerData.GetLanguage() == "ru");
		scroll.Value = 0f;
		OnScrollValueChanged();
		int currentLevel = DataController.PlayerData.GetCurrentLevel();
		int bonusLevel = DataController.PlayerData.GetBonusLevel(0);
		int borderIndex = 0;
		int hintCount = 0;
		// rowY is the y of the current row: 1.4 lower for every five buttons and 0.8 lower for
		// each hint row.
		float rowY = -1.4f;
		bool lockedFromBorder = false;
		for (int i = 0; i < levels.Length; i++)
		{
			if (i % 5 == 0 && i != 0)
			{
				rowY -= 1.4f;
			}
			if (i + 1 == borders[borderIndex])
			{
				if (currentLevel < unlockLvls[borderIndex])
				{
					// Once one border is out of reach, lockedFromBorder stays set so every later level
					// shows as locked with that hint.
					lockedFromBorder = true;
					rowY -= 0.8f;
					texts[hintCount].gameObject.SetActive(value: true);
					texts[hintCount].transform.localPosition = new Vector3(texts[hintCount].transform.localPosition.x, rowY + 1.2f, texts[hintCount].transform.localPosition.z);
					texts[hintCount].textObject.text = string.Format(LanguageManager.Instance.GetTextValue("Flags.UnlockBorder"), LevelHelper.GetFormattedLevel(unlockLvls[borderIndex]));
					texts[hintCount].textObject.color = Util.SetAlphaColor(texts[hintCount].textObject, 0f);
					texts[hintCount].textObject.DOFade(1f, 0.2f).SetDelay(0.1f + i / 5 * 0.03f);
					hintCount++;
				}
				// borderIndex stays on the last border, so borders[borderIndex] never goes past the
				// end of the array.
				if (borderIndex + 1 < borders.Length)
				{
					borderIndex++;
				}
			}
			if (lockedFromBorder)
			{
				// borderIndex - 1 points at this group's border, as borderIndex was moved on after it;
				// past the last border borderIndex stays on it.
				levels[i].Init(i + 1, LevelHelper.FLAG_LABELS[i], LevelButtonItem.State.Locked, rowY, numberData, "bonus_1/", "Flags.UnlockBorder", LevelHelper.GetFormattedLevel(unlockLvls[i + 1 >= borders[borderIndex] ? borderIndex : borderIndex - 1]));
			}
			else if (i + 1 < bonusLevel)
			{
				levels[i].Init(i + 1, LevelHelper.FLAG_LABELS[i], LevelButtonItem.State.Completed, rowY, numberData, "bonus_1/", string.Empty, string.Empty);
			}
			else if (i + 1 == bonusLevel)
			{
				levels[i].Init(i + 1, LevelHelper.FLAG_LABELS[i], LevelButtonItem.State.Current, rowY, numberData, "bonus_1/", string.Empty, string.Empty);
			}
			else
			{
				levels[i].Init(i + 1, LevelHelper.FLAG_LABELS[i], LevelButtonItem.State.Locked, rowY, numberData, "bonus_1/", string.Empty, string.Empty);
			}

            // Reveal delay grows by 0.03s per row of five, e.g. button 12 waits 0.1 + 2 * 0.03 =
            // 0.16s.
            levels[i].Show(0.1f + i / 5 * 0.03f);
        }
		textLength = hintCount;
		for (int j = hintCount; j < texts.Length; j++)
		{
			texts[j].gameObject.SetActive(value: false);
		}
		// Content length is the distance from the lowest row back up to y = 1.
		scroll.ContentLength = Mathf.Abs(rowY - 1f);
	}

	private void Update()
	{
		if (!checkMask)
		{
			return;
		}
		int i = 0;
		while (i < textLength)
		{
			// Hides hint texts outside the band from y -4.1 to 4 in world space and shows them
			// again inside it.
			if (texts[i].transform.position.y >= 4f || texts[i].transform.position.y <= -4.1f)
			{
				texts[i].gameObject.SetActive(value: false);
			}
			else if (!texts[i].gameObject.activeSelf)
			{
				texts[i].gameObject.SetActive(value: true);
			}
			i++;
		}
	}

	public override void HideAnim()
	{
		base.HideAnim();
		for (int i = levels.Length - 1; i >= 0; i--)
		{
			levels[i].Hide(0f);
		}
		for (int i = texts.Length - 1; i >= 0; i--)
		{
			texts[i].gameObject.SetActive(value: false);
		}
	}
}
