/*
 * Turns left-mouse presses on this object's collider into Pressed and Normal transitions, which
 * subclasses render through SetClickedState and SetNormalState. ChangeSprite drops repeats, so
 * subclasses see only real changes.
 */
using UnityEngine;

public abstract class ButtonAnim : MonoBehaviour
{
	#region Fields
	[SerializeField] protected tk2dBaseSprite[] sprites;

	public enum State {
		Normal,
		Pressed
	}

	private State currState;
	private Collider coll;
	private Camera mainCamera;
	#endregion

	#region Methods
	private void Awake(){
		mainCamera = Camera.main;
		coll = GetComponent<Collider>();
	}

	private void Update(){
		if(Input.GetMouseButtonDown(0)){
			Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			// Only hits within 100 units count as a press, while a release anywhere returns to
			// Normal.
			if(coll.Raycast(ray, out hit, 100)){
				ChangeSprite(State.Pressed);
			}
		}
		else if(Input.GetMouseButtonUp(0)){
			ChangeSprite(State.Normal);
		}
	}

	private void ChangeSprite(State nextState){
		if(nextState == currState){
			return;
		}

		currState = nextState;

		if(currState == State.Normal){
			SetNormalState();
		}
		else if(currState == State.Pressed){
			SetClickedState();
		}
	}

	protected abstract void SetNormalState();

	protected abstract void SetClickedState();
	#endregion
}
