/*
 * Lays out five menu sub-screens in a row, in the order Endless, Bonus, Arcade, Pins, Shop, one
 * screen width apart. It pages between them either by command or by horizontal drag. Init places
 * them so the chosen one sits at x = 0. Update moves all five together while the finger is down,
 * and on release hands a target to ChangeScreen, which tweens the row until that screen is
 * centred. The static IsScrolling flag is shared with the sub-screens, whose buttons ignore taps
 * while it is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityStore;
using Stores;
public class SubScreenController : MonoBehaviour {
	[SerializeField] private SubScreen scrArcade, scrEndless, scrBonus;
	[SerializeField] private SubScreen scrPins, scrShop;
	[SerializeField] private ControlsPanel controlsPanel;
	[SerializeField] private GameObject swipeBlocker;
	private float subscrOffX;
	[HideInInspector] public Item activeItem;
	private SubScreen activeScreen;
	/// <summary>
	/// The last target passed to ChangeScreen; it tells ChangeScreen which Shop or Pins window to
	/// close on leaving.
	/// </summary>
	public Item previousTarget;
	public Item nextScreen;
	public ControlsPanel GetControlPanel { get{ return controlsPanel;} }
	public SubScreen GetActiveScreen { get{ return activeScreen;} }
	public SubScreenShop GetScreenShop { get{ return (SubScreenShop)scrShop;} }
	public enum Item{ Arcade, Endless, Bonus, Pins, Shop }

	#region SCROLLING
	float startX;
	float diff;
	float prevDiff;
	float startY;
	float diffY;
	float prevDiffY;
	/// <summary>
	/// Set once a drag moves far enough, and cleared only on the next press. Buttons handled after
	/// release therefore still see the drag.
	/// </summary>
	public static bool IsScrolling;
	/// <summary>
	/// On Pins, latches once a drag has been accepted as sideways, so it keeps paging even if it
	/// later turns vertical.
	/// </summary>
	public static bool IsScrollingReal;
	#endregion
	
	void Awake(){
		// Twice the world x of the screen's right edge, which is the visible width when the camera
		// is centred on x = 0.
		Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, 0f));
		subscrOffX = topRight.x * 2f;
	}
	
	public SubScreenShop GetShopSubScreen(){
		return (SubScreenShop)scrShop;
	}
	public SubScreenPins GetScreenPins{
		get {
			return (SubScreenPins) scrPins;
		}
	}
	public void Init(Item active, ScreenManager manager){
		IsScrolling = false;
		activeItem = active;
		previousTarget = active;
		// deltaX shifts the whole row so the active screen lands at 0. Example: with Bonus active,
		// deltaX = W, so Endless goes to -W, Bonus to 0, Arcade to W, Pins to 2W and Shop to 3W.
		float deltaX = 0;
		if(active == Item.Endless){
			deltaX = subscrOffX * 2f;
			activeScreen = scrEndless;
		} else if(active == Item.Bonus){
			deltaX = subscrOffX;
			activeScreen = scrBonus;
		} else if(active == Item.Arcade){
			activeScreen = scrArcade;
		} else if(active == Item.Pins){
			deltaX = - subscrOffX;
			activeScreen = scrPins;
		} else if(active == Item.Shop){
			deltaX = -subscrOffX * 2f;
			activeScreen = scrShop;
		}
		scrEndless.Init(new Vector2(-subscrOffX * 2f + deltaX, 0f), manager);
		scrBonus.Init(new Vector2(-subscrOffX + deltaX, 0f), manager);
		scrArcade.Init(new Vector2(deltaX, 0f), manager);
		scrPins.Init(new Vector2(subscrOffX + deltaX, 0f), manager);
		scrShop.Init(new Vector2(subscrOffX * 2f + deltaX, 0f), manager);
		controlsPanel.Init(active);
		activeScreen.OnSetActive();
	}

	public void ChangeScreen(Item target){
		nextScreen = target;
		// When leaving Shop or Pins for another screen, its window is closed before the row slides
		// away.
		if(previousTarget == Item.Pins || previousTarget == Item.Shop){
			if(target != previousTarget){
				Debug.Log("Close window Shop || Pins");
				if(previousTarget == Item.Shop){
					scrShop.GetWindow.SetState(WindowController.State.Closed, true);
				}
				if(previousTarget == Item.Pins){
					scrPins.GetWindow.SetState(WindowController.State.Closed, true);
				}
			}
		}
		previousTarget = target;
		activeItem = target;
		SubScreen lastScreen = activeScreen;
		// targetX is where the target sits right now, even mid-drag. Moving every screen by
		// -targetX centres the target and keeps the spacing. Example: a drag left Arcade at 0.3,
		// so a snap-back moves all five by -0.3.
		float targetX = 0f;
		if(target == Item.Arcade){
			targetX = scrArcade.transform.localPosition.x;
			activeScreen = scrArcade;
		} else if(target == Item.Endless){
			targetX = scrEndless.transform.localPosition.x;
			activeScreen = scrEndless;
		} else if(target == Item.Bonus){
			targetX = scrBonus.transform.localPosition.x;
			activeScreen = scrBonus;
		} else if(target == Item.Pins){
			targetX = scrPins.transform.localPosition.x;
			activeScreen = scrPins;
		} else if(target == Item.Shop){
			targetX = scrShop.transform.localPosition.x;
			activeScreen = scrShop;
		}
		float duration = 0.2f;
		scrArcade.transform.DOLocalMoveX(scrArcade.transform.localPosition.x - targetX, duration);
		scrEndless.transform.DOLocalMoveX(scrEndless.transform.localPosition.x - targetX, duration);
		scrBonus.transform.DOLocalMoveX(scrBonus.transform.localPosition.x - targetX, duration);
		scrPins.transform.DOLocalMoveX(scrPins.transform.localPosition.x - targetX, duration);
		scrShop.transform.DOLocalMoveX(scrShop.transform.localPosition.x - targetX, duration);
		GetControlPanel.ChangeAnim(target);
		// A snap-back to the same screen does not fire OnSetActive again.
		if(activeScreen != lastScreen){
			activeScreen.OnSetActive();
		}
	}

	#region MOVEMENTS
	void Update(){
		// Dragging is ignored while the night-theme preview, the swipe blocker, the lucky wheel or
		// any dialog is showing.
		if(ScreenManager.Instance.GetMainScreen.tryNightThemeBG.activeInHierarchy){
			return;
		}
		if(swipeBlocker.activeSelf){
			return;
		}
		if(LuckyWheelDialog.WHEEL_VISIBLE || DialogController.IS_THERE_DIALOG){
			return;
		}
		// An inner scroll area owns this gesture, so the drag state is reset and the row stays
		// still.
		if(tk2dUIScrollableArea.isSwipeScrollingInProgress) {
			startX = 0f;
			diff = 0f;
			prevDiff = 0f;
			startY = 0f;
			IsScrollingReal = false;
			return;
		}
		if(Input.GetMouseButtonDown(0)){
			startX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			prevDiff = 0f;
			IsScrolling = false;

			startY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
			prevDiffY = 0f;
		}
		if(Input.GetMouseButton(0)){
			diff = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - startX;
			diffY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - startY;

			// On Pins a drag moves the row only if horizontal travel exceeds six times the
			// vertical and one world unit, or it was already accepted. prevDiff stays put until
			// then, so the first move applies the whole offset. Example: diff 1.2 and diffY 0.1
			// give 0.6 < 1.2, so the row jumps 1.2.
			if(activeScreen is SubScreenPins){
				if(((Mathf.Abs(diffY) * 6f < Mathf.Abs(diff)) && Mathf.Abs(diff) > 1f) || IsScrollingReal){
					MoveScreens(diff - prevDiff);
					IsScrollingReal = true;
					IsScrolling = true;
					
					
					
					prevDiff = diff;
					prevDiffY = diffY;
				} 
			}
			else{
				// On other screens the row follows every frame, moving by the change since the
				// last frame. A drag past 0.5 units counts as scrolling.
				MoveScreens(diff - prevDiff);
				if(Mathf.Abs(diff) > 0.5f){
					IsScrolling = true;
				}
				prevDiff = diff;
				prevDiffY = diffY;
			}
		}
		if(Input.GetMouseButtonUp(0)){
			// A drag of at least one unit pages one section (on Pins, only one taken as a sideways
			// swipe); any other snaps back through ChangeScreen.
			if(Mathf.Abs(diff) >= 1f && (IsScrollingReal || !(activeScreen is SubScreenPins))){
				// A positive diff means the finger moved right, which reveals the neighbour on the
				// left.
				if(diff > 0){
					MoveLeft();
				} else{
					MoveRight();
				}
			} else {
				ChangeScreen(activeItem);
			}
			startX = 0f;
			diff = 0f;
			prevDiff = 0f;
			startY = 0f;
			IsScrollingReal = false;
		}
	}
	
	/// <summary>
	/// Shifts all five screens by the same amount, so their spacing is kept.
	/// </summary>
	private void MoveScreens(float delta){
		scrArcade.transform.localPosition = new Vector3(scrArcade.transform.localPosition.x + delta,
		                                               scrArcade.transform.localPosition.y,
		                                               scrArcade.transform.localPosition.z);
		scrBonus.transform.localPosition = new Vector3(scrBonus.transform.localPosition.x + delta,
		                                               scrBonus.transform.localPosition.y,
		                                               scrBonus.transform.localPosition.z);
		scrEndless.transform.localPosition = new Vector3(scrEndless.transform.localPosition.x + delta,
		                                               scrEndless.transform.localPosition.y,
		                                               scrEndless.transform.localPosition.z);
		scrPins.transform.localPosition = new Vector3(scrPins.transform.localPosition.x + delta,
		                                             scrPins.transform.localPosition.y,
		                                             scrPins.transform.localPosition.z);
		scrShop.transform.localPosition = new Vector3(scrShop.transform.localPosition.x + delta,
		                                             scrShop.transform.localPosition.y,
		                                             scrShop.transform.localPosition.z);
	}
	/// <summary>
	/// At Endless, the left end of the row, the target stays Endless, so ChangeScreen simply snaps
	/// back.
	/// </summary>
	private void MoveLeft(){
		if(activeItem == Item.Endless || activeItem == Item.Bonus){
			ChangeScreen(Item.Endless);
		} else if(activeItem == Item.Arcade){
			ChangeScreen(Item.Bonus);
		} else if(activeItem == Item.Pins){
			ChangeScreen(Item.Arcade);
		} else if(activeItem == Item.Shop){
			ChangeScreen(Item.Pins);
		}
	}
	/// <summary>
	/// At Shop, the right end, the target stays Shop and the row snaps back.
	/// </summary>
	private void MoveRight(){
		if(activeItem == Item.Endless){
			ChangeScreen(Item.Bonus);
		} else if(activeItem == Item.Bonus){
			ChangeScreen(Item.Arcade);
		} else if(activeItem == Item.Arcade){
			ChangeScreen(Item.Pins);
		} else if(activeItem == Item.Pins || activeItem == Item.Shop){
			ChangeScreen(Item.Shop);
		}
	}
	#endregion
	#region
	/// <summary>
	/// Back presses and rewarded-video results go only to the screen that is centred now.
	/// </summary>
	public void OnBackPressed(){
		activeScreen.OnBackPressed();
	}
	#endregion
	#region IAP CALLBACKS
	public void OnRewardedVideoFinished(){
		activeScreen.OnRewardedVideoFinished();
	}
	public void OnRewardedVideoUnFinished(){
		activeScreen.OnRewardedVideoUnfinished();
	}
	#endregion
}
