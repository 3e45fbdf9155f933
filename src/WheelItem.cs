/*
 * Represents one label on a rotating stage wheel and remembers its resting angle. SetOffset
 * previews a drag without changing that angle, and SwipeBack tweens back to it. SwipeLeft and
 * SwipeRight shift the angle by 45 degrees and wrap it around.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class WheelItem : MonoBehaviour
{
	#region Fields
	[SerializeField] private TextMeshPro textStageNumber;

	private int stageNumber;
	/// <summary>
	/// Holds the resting z angle in degrees; drag offsets are never stored here.
	/// </summary>
	private float rotation;
	#endregion

	#region Properties
	public int StageNumber{
		get{return stageNumber;}
	}

	public float Rotation{
		get{return rotation;}
	}
	#endregion

	#region Methods
	public void Init(int stageNumber, float rotation){
		this.rotation = rotation;
		this.stageNumber = stageNumber;

		textStageNumber.text = stageNumber.ToString();
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));
	}

	public void Init(int stageNumber){
		this.stageNumber = stageNumber;

		textStageNumber.text = stageNumber.ToString();
	}

	public void SetOffset(float offset){

		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation + offset));
	}

	public void SwipeBack(){
		
		transform.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(0, 0, rotation)), 0.25f).SetEase(Ease.OutBack);
	}

	public void SwipeLeft(){
		rotation += 45;

		// Keeps angles within -135 to 135. For example, 135 steps to 180, is replaced by -135 and
		// is set instantly instead of tweened.
		if(rotation == 180){
			rotation = -135;

			transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));
		}
		else{
			transform.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(0, 0, rotation)), 0.25f).SetEase(Ease.OutBack);
		}
	}

	public void SwipeRight(){
		rotation -= 45;

		// Mirrors SwipeLeft: -135 steps to -180 and snaps to 135.
		if(rotation == -180){
			rotation = 135;

			transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));
		}
		else{
			transform.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(0, 0, rotation)), 0.25f).SetEase(Ease.OutBack);
		}
	}
	#endregion
}
