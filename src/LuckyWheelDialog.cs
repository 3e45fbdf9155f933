using UnityEngine;

/// <summary>
/// The daily lucky wheel. SubScreenShop opens it with the wheel music on and saves the spin time
/// when it closes. The spin button throws the dot; a rewarded video watched to the end gives one
/// more spin, one cut short closes the wheel.
/// </summary>
public class LuckyWheelDialog : BaseDialog
{
	/// <summary>
	/// True while the wheel is on screen; the menu ignores swipes meanwhile.
	/// </summary>
	public static bool WHEEL_VISIBLE = false;

	public LuckyWheelController luckyWheelController;

	public override void SetMessage(string message)
	{
	}

	public override void SetTitle(string title)
	{
	}

	protected override void OnShow()
	{
		WHEEL_VISIBLE = true;
		luckyWheelController.Prepare(OnSpinFinished);
	}

	/// <summary>
	/// Every way out (close button, back key, end of the spin) comes through here, so the music
	/// goes back to the menu track whichever closed it.
	/// </summary>
	public override float Hide()
	{
		WHEEL_VISIBLE = false;
		SoundManager.Instance.SwitchFromWheelMusic();
		return base.Hide();
	}

	#region Buttons

	public void OnSpinClicked()
	{
		luckyWheelController.Spin();
	}

	public void OnSecondTryClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		luckyWheelController.WatchVideoForSecondTry();
	}

	public void OnCloseDialogPressed()
	{
		// A dot in the air still has to land and pay its prize.
		if (luckyWheelController.IsThrowing)
		{
			return;
		}
		onClickAction.Invoke(ResultState.Negative);
	}

	#endregion Buttons

	private void OnSpinFinished()
	{
		onClickAction.Invoke(ResultState.Positive);
	}
}
