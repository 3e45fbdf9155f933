/*
 * A multiplayer leaderboard page. Init turns off scrolling and hides both masks and every player
 * entry. Update counts timeToReset down by the frame time and, unless allTime is set, shows it as
 * days, hours and minutes.
 */
using UnityEngine;

public class HorizontalMultiplayerLeaderboardItem : HorizontalScrollItem

{
	[SerializeField]
	private MultiplayerWindow window;

	[SerializeField]
	private TMPro.TextMeshPro timerText;

	[SerializeField]
	private PlayerUIItem[] topPlayers;

	[SerializeField]
	private PlayerUIItem[] players;

	[SerializeField]
	private bool allTime = true;

	/// <summary>
	/// Milliseconds left until the reset, reduced every frame by Update.
	/// </summary>
	private long timeToReset;

	public override void Init(int numberData)
	{
		scroll.enabled = false;
		maskTop.gameObject.SetActive(value: false);
		maskBot.gameObject.SetActive(value: false);
		foreach (PlayerUIItem topPlayer in topPlayers)
		{
			topPlayer.gameObject.SetActive(value: false);
		}
		foreach (PlayerUIItem player in this.players)
		{
			player.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Example: 90,061,000 ms gives 90061 s, 1501 min and 25 h, so "1d 1h 1m". Negative input gives
	/// negative parts, because integer division truncates toward zero.
	/// </summary>
	private string milsToTime(long mils)
	{
		long seconds = mils / 1000;
		long minutes = seconds / 60;
		long hours = minutes / 60;
		long days = hours / 24;
		long hoursOfDay = hours % 24;
		long minutesOfHour = minutes % 60;
		return days + "d " + hoursOfDay + "h " + minutesOfHour + "m";
	}

	private void Update()
	{
		// Converts the frame time to milliseconds; the cast drops any fraction of a millisecond.
		timeToReset -= (long)(Time.deltaTime * 1000f);
		if (!allTime)
		{
			timerText.text = milsToTime(timeToReset);
		}
	}

	public override void HideAnim()
	{
		base.HideAnim();
		foreach (PlayerUIItem topPlayer in topPlayers)
		{
			topPlayer.gameObject.SetActive(value: false);
		}
		foreach (PlayerUIItem player in this.players)
		{
			player.gameObject.SetActive(value: false);
		}
	}
}
