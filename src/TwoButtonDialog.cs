/*
 * Sets title and message text with no null checks, so both text fields must be assigned. Its two
 * buttons report Positive or Negative through onClickAction.
 */
using SmartLocalization.Editor;
using UnityEngine;

public class TwoButtonDialog : BaseDialog
{

	[SerializeField]
	private LocalizedTextPro3D textMessage;

	[SerializeField]
	private LocalizedTextPro3D textTitle;

	public override void SetMessage(string message)
	{
		textMessage.textObject.text = message;
	}

	public override void SetTitle(string title)
	{
		textTitle.textObject.text = title;
	}

	public void OnPositiveClick()
	{
		onClickAction.Invoke(ResultState.Positive);
	}

	public void OnNegativeClick()
	{
		onClickAction.Invoke(ResultState.Negative);
	}
}
