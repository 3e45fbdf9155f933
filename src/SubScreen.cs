/*
 * Holds the state and hooks shared by the menu's side-by-side sub-screens. SubScreenController
 * calls Init once per screen to place it horizontally and close its window, then calls OnSetActive
 * when the screen becomes current. Subclasses must supply their own notification setup and
 * back-button handling; purchase and rewarded-video hooks do nothing unless overridden.
 */
using UnityEngine;
using DG.Tweening;
public abstract class SubScreen : MonoBehaviour {
	[HideInInspector] protected Vector2 startPosition;
	[SerializeField] protected WindowController window;
	[SerializeField] protected ControlsPanelItem controlItem;
	protected ScreenManager manager;
	void Awake(){
	}
	/// <summary>
	/// Clears the control-panel badge as soon as the screen is shown, so an alert is seen at most
	/// once per visit.
	/// </summary>
	public virtual void OnSetActive(){
		if(controlItem.IsNotification){
			controlItem.SetNotification(false);
		}
	}
	public WindowController GetWindow{ get{ return window;} }
	/// <summary>
	/// Only the x of startPosition is applied; y and z keep their scene values. The window is
	/// skipped when none is assigned.
	/// </summary>
	public virtual void Init(Vector2 startPosition, ScreenManager manager){
		this.manager = manager;
		this.startPosition = startPosition;
		transform.localPosition = new Vector3(startPosition.x, transform.localPosition.y, transform.localPosition.z);
		if(window != null){
				window.Init(WindowController.State.Closed);
		}
	}
	public abstract void InitNotification();
	public abstract void OnBackPressed();
	public virtual void OnPaymentsInitialized(){
		
	}
	public virtual void OnRewardedVideoFinished(){
	}
	public virtual void OnRewardedVideoUnfinished(){
	}
	public virtual void OnPurchaseSuccess(string product){
	}
	
	public void OnCrossPromoPressed(){
		if(SubScreenController.IsScrolling){
			return;
		}
	}
}
