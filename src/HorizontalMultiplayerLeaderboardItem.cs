using UnityEngine;

/// <summary>
/// Multiplayer leaderboard page; scrolling is off and all player rows start hidden.
/// </summary>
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

	private long timeToReset;

	public override void Init(int numberData)
	{
		scroll.enabled = false;
		maskTop.gameObject.SetActive(value: false);
		maskBot.gameObject.SetActive(value: false);
		PlayerUIItem[] array = topPlayers;
		foreach (PlayerUIItem playerUIItem in array)
		{
			playerUIItem.gameObject.SetActive(value: false);
		}
		PlayerUIItem[] array2 = this.players;
		foreach (PlayerUIItem playerUIItem2 in array2)
		{
			playerUIItem2.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Formats milliseconds as days, hours and minutes; seconds are dropped, e.g. 90061000 gives
	/// "1d 1h 1m".
	/// </summary>
	private string milsToTime(long mils)
	{
		long num = mils / 1000;
		long value = num / 60;
		long num2 = value / 60;
		long num3 = num2 / 24;
		long num4 = num2 % 24;
		long num5 = value % 60;
		return num3 + "d " + num4 + "h " + num5 + "m";
	}

	private void Update()
	{
		// Counts down by the frame time in milliseconds; the value can go below zero.
		timeToReset -= (long)(Time.deltaTime * 1000f);
		if (!allTime)
		{
			timerText.text = milsToTime(timeToReset);
		}
	}

	public override void HideAnim()
	{
		base.HideAnim();
		PlayerUIItem[] array = topPlayers;
		foreach (PlayerUIItem playerUIItem in array)
		{
			playerUIItem.gameObject.SetActive(value: false);
		}
		PlayerUIItem[] array2 = this.players;
		foreach (PlayerUIItem playerUIItem2 in array2)
		{
			playerUIItem2.gameObject.SetActive(value: false);
		}
	}
}
