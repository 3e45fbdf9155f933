/*
 * Pause dialog that reports Continue or Menu through onClickAction; its title and message setters
 * ignore their input.
 */
using UnityEngine;

public class PauseDialog : BaseDialog {

    public void OnContinueClicked()
    {
        onClickAction(ResultState.Continue);
    }

    public void OnMenuClicked()
    {
        onClickAction(ResultState.Menu);
    }

    public override void SetMessage(string message)
    {
        // nothing
    }

    public override void SetTitle(string title)
    {
        // nothing
    }
}
