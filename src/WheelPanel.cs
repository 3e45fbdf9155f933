/*
 * Runs a stage-selector wheel whose items sit 45 degrees apart. Init puts the current stage at 0
 * degrees, the three previous stages at 45, 90 and 135, and the next three at -45, -90 and -135,
 * wrapping around the episode count. Mouse drags become a live rotation offset, and a release
 * picks a swipe or a snap back. After a swipe, the item at 0 becomes currStage and the items at
 * ±90 are relabelled.
 */
using UnityEngine;

public class WheelPanel : MonoBehaviour
{
	#region Fields
	[SerializeField] private WheelItem[] items;
	[SerializeField] private HorizontalScrollController contentController;

	private bool isClicked;
	private float startX;
	private float diff;
	private int currStage;
	private int totalStages;
	private Camera mainCamera;
	#endregion

	#region Methods
	public void Init(int currStage){
		mainCamera = Camera.main;
		this.currStage = currStage;
		totalStages = LevelHelper.GetTotalEpisodes();

		contentController.Init(currStage);

		items[0].Init(currStage, 0);

		int stageNumber = currStage;
		int itemIndex = 1;

		for (int i = 1; i < 4; i++){
			stageNumber--;

			// Stage 1 wraps back to the last stage; for example, current stage 2 of 10 gives 1, 10
			// and 9.
			if(stageNumber == 0){
				stageNumber = totalStages;
			}

			items[itemIndex].Init(stageNumber, 45 * i);

			itemIndex++;
		}


		stageNumber = currStage;

		for (int i = 1; i < 4; i++){
			stageNumber++;

			// For example, current stage 9 of 10 gives 10, 1 and 2.
			if(stageNumber > totalStages){
				stageNumber = 1;
			}

			items[itemIndex].Init(stageNumber, -45 * i);

			itemIndex++;
		}
	}

	public void HideContentAnim(){
		contentController.HideAnim();
	}

	private void SetOffsetOnSwipe(float offset){
		for (int i = 0; i < items.Length; i++){
			items[i].SetOffset(offset);
		}
	}

	private void Update(){
		if(isClicked){
			if(mainCamera == null){
				mainCamera = Camera.main;
			}
			
			diff = mainCamera.ScreenToWorldPoint(Input.mousePosition).x - startX;
		
			// Each world unit of drag equals 9 degrees, and dragging right gives a negative
			// offset.
			SetOffsetOnSwipe(diff * -45 / 5);
		}
	}

	public void OnClick(){
		isClicked = true;

		if(mainCamera == null){
			mainCamera = Camera.main;
		}
		
		startX = mainCamera.ScreenToWorldPoint(Input.mousePosition).x;
	}

	public void OnRelease(){
		isClicked = false;
		float swipeAngle = diff * -45 / 5;

		// A release with no drag counts as a tap. A tap left of world x 0 swipes right, and any
		// other tap swipes left.
		if(diff == 0){
			if(mainCamera.ScreenToWorldPoint(Input.mousePosition).x < 0){
				SwipeRight();
			}
			else{
				SwipeLeft();
			}
		}
		else if(swipeAngle < -10){
			SwipeRight();
		}
		else if(swipeAngle > 10){
			SwipeLeft();
		}
		else{
			SwipeBack();
		}
	}

	private void SwipeLeft(){
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundWheel);

		int leftNumber = 0;
		int rightNumber = 0;

		// Each item's rotation is read after its SwipeLeft, so the numbers reflect the new layout.
		for (int i = 0; i < items.Length; i++){
			items[i].SwipeLeft();

			if(items[i].Rotation == 45){
				leftNumber = items[i].StageNumber;
			}

			if(items[i].Rotation == 0){
				currStage = items[i].StageNumber;
			}

			if(items[i].Rotation == -45){
				rightNumber = items[i].StageNumber;
			}
		}

		InitHidden(leftNumber, rightNumber);
		contentController.SwipeLeft(currStage);
	}

	private void SwipeRight(){
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundWheel);
		
		int leftNumber = 0;
		int rightNumber = 0;

		for (int i = 0; i < items.Length; i++){
			items[i].SwipeRight();

			if(items[i].Rotation == 45){
				leftNumber = items[i].StageNumber;
			}

			if(items[i].Rotation == 0){
				currStage = items[i].StageNumber;
			}

			if(items[i].Rotation == -45){
				rightNumber = items[i].StageNumber;
			}
		}

		InitHidden(leftNumber, rightNumber);
		contentController.SwipeRight(currStage);
	}

	private void SwipeBack(){
		for (int i = 0; i < items.Length; i++){
			items[i].SwipeBack();
		}
	}

	/// <summary>
	/// Relabels the items now at -90 and 90 with the stage one beyond their inner neighbours,
	/// wrapping at both ends. For example, with 10 stages, a right number of 10 gives 1 and a left
	/// number of 1 gives 10.
	/// </summary>
	private void InitHidden(int leftNumber, int rightNumber){
		for (int i = 0; i < items.Length; i++){
			if(items[i].Rotation == -90){
				items[i].Init(rightNumber + 1 <= totalStages ? rightNumber + 1 : 1);
			}

			if(items[i].Rotation == 90){
				items[i].Init(leftNumber - 1 == 0 ? totalStages : leftNumber - 1);
			}
		}
	}
	#endregion
}
