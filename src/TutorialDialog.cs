/*
 * Shows a localized title and message and returns Negative from its one button. SetTitle skips a
 * missing title object quietly, while SetMessage needs textMessage to be set.
 */
using SmartLocalization.Editor;
using UnityEngine;

public class TutorialDialog : BaseDialog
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
		if (textTitle != null && textTitle.textObject != null)
		{
			textTitle.textObject.text = title;
		}
	}

	#region OnClicks

	private void OnButtonPressed()
	{
		onClickAction.Invoke(ResultState.Negative);
	}

	#endregion OnClicks
}
