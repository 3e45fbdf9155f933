/*
 * Maps absolute level numbers to episodes of 60 levels and formats a level as "episode-number".
 * The current level for formatting is read from DataController.PlayerData.
 */
using UnityEngine;
using System.Linq;

/*
 * Level helper methods
 */

public static class LevelHelper
{
	public const int LAST_LEVEL = 360;

	/// <summary>
	/// Seventy three-letter labels in seven rows of ten.
	/// </summary>
	public static string[] FLAG_LABELS = new string[]
	{
		"SVK", "CAN", "ECU", "SGP", "NGA", "EU", "IRL", "VEN", "NLD", "SRB",
		"SWE", "NIC", "BEL", "IRQ", "UKR", "PER", "PRT", "GTM", "AFG", "ESP",
		"IND", "ROU", "CZE", "COL", "FRA", "ARE", "HRV", "ITA", "EST", "AUT",
		"GBR", "BOL", "POL", "FIN", "BGR", "AGO", "BRA", "RUS", "SCO", "PRY",
		"ENG", "MEX", "TUR", "AUS", "USA", "DEU", "GRC", "HUN", "SAU", "ARG",
		"CHL", "DNK", "ARM", "JPN", "EGY", "BRB", "NZL", "ISR", "CHN", "SLE",
		"SYR", "NOR", "WAL", "KOR", "URY", "PAN", "MUS", "CHE", "VAT", "THA"
	};

	//returns actual episode from current level	
	public static int GetLevelEpisode(int level)
	{
		// Level 60 gives 60/60 = 1 and level 61 gives 61/60 + 1 = 2, so each episode ends on a
		// multiple of 60.
		return (level % 60 == 0) ? level / 60 : level / 60 + 1;
	}

	public static int GetNumberInEpisode(int level)
	{
		// The upper bounds follow the 60-level episodes, so level 125 gives 125 - 120 = 5. Every
		// level above 300 falls to the last branch, so level 360 gives 60 and anything higher
		// gives more than 60.
		if (level <= 60)
		{
			return level;
		}
		else if (level <= 120)
		{
			return level - 60;
		}
		else if (level <= 180)
		{
			return level - 120;
		}
		else if (level <= 240)
		{
			return level - 180;
		}
		else if (level <= 300)
		{
			return level - 240;
		}
		return level - 300;
	}

	//returns the number of available episodes 
	public static int GetTotalEpisodes()
	{
		// 360 / 60 = 6 episodes.
		return (LAST_LEVEL / 60);
	}

	public static string GetFormattedCurrentLevel()
	{
		// Level 61 formats as "2-1".
		return GetLevelEpisode(DataController.PlayerData.GetCurrentLevel()) + "-" + GetNumberInEpisode(DataController.PlayerData.GetCurrentLevel());
	}

	public static string GetFormattedLevel(int level)
	{
		return GetLevelEpisode(level) + "-" + GetNumberInEpisode(level);
	}
}
