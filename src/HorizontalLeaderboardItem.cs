/*
 * A scroll page holding sign-in and leaderboard references; every override and click handler here
 * has an empty body.
 */
using UnityEngine;

public class HorizontalLeaderboardItem : HorizontalScrollItem

{
	[SerializeField]
	private GameObject btnSignIn;

	[SerializeField]
	private GameObject goLoggedIn;

	[SerializeField]
	private tk2dBaseSprite sprLoginIcon;

	[SerializeField]
	private EndlessWindow window;

	public override void Init(int numberData)
	{
	}

    /// <summary>
    /// The base is not called, so the bottom mask is left as it is.
    /// </summary>
    public override void HideAnim()
    {
    }

    public void OnSignInClicked()
    {
    }

    public void OnSignOutClicked()
    {
    }

    public void OnLeaderboardsClicked()
    {
    }
}
