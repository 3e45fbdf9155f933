/*
 * Animates a tab between opened and closed looks: vertical position, icon scale and label alpha.
 * Init snaps to a state without tweening. ChangeState tweens over 0.2 seconds and reports whether
 * the state actually changed, so callers can ignore repeated taps.
 */
using UnityEngine;
using DG.Tweening;

public class TabItem : MonoBehaviour
{
	#region Fields
	[SerializeField] private float closedPositionY;
	[SerializeField] private float openedPositionY;
	[SerializeField] private float openIconScale;
	[SerializeField] private float closedIconScale;

	[SerializeField] private tk2dSprite sprIcon;
	[SerializeField] private SmartLocalization.Editor.LocalizedTextPro3D text;

	public enum State {
		Opened,
		Closed
	}

	/// <summary>
	/// Holds Opened, the first enum value, until Init or ChangeState sets it.
	/// </summary>
	private State currState;
	#endregion

	#region Properties
	public State CurrState{
		get{return currState;}
	}
	#endregion

	#region Methods
	public void Init(State s){
		currState = s;

		if(s == State.Closed){
			transform.localPosition = new Vector3(transform.localPosition.x, closedPositionY, transform.localPosition.z);
			text.textObject.color = Util.SetAlphaColor(text.textObject, 0);
			sprIcon.scale = Vector3.one * closedIconScale;
		}
		else{
			transform.localPosition = new Vector3(transform.localPosition.x, openedPositionY, transform.localPosition.z);
			text.textObject.color = Util.SetAlphaColor(text.textObject, 1);
			sprIcon.scale = Vector3.one * openIconScale;
		}
	}

	public bool ChangeState(State newState){
		// Returning false here lets TabController tell a real switch from a repeated tap.
		if(newState == currState){
			return false;
		}

		currState = newState;

		if(newState == State.Opened){
			transform.DOLocalMoveY(openedPositionY, 0.2f);
			sprIcon.DOScale(Vector3.one * openIconScale, 0.2f);
			text.textObject.DOFade(1, 0.2f);
		}
		else{
			transform.DOLocalMoveY(closedPositionY, 0.2f);
			sprIcon.DOScale(Vector3.one * closedIconScale, 0.2f);
			text.textObject.DOFade(0, 0.2f);
		}	

		return true;
	}
	#endregion
}
