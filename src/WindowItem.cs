/*
 * Shows a window by dropping it from y 6.3 to 1.81 with an overshoot, then rocks it between -1.5
 * and 1.5 degrees endlessly. Hide kills those tweens, raises the window again and deactivates it
 * when the raise finishes.
 */
using UnityEngine;
using DG.Tweening;

public class WindowItem : MonoBehaviour
{
	#region Methods
	public void InitHidden(){
		gameObject.SetActive(false);
	}

	public void Show(){
		gameObject.SetActive(true);
		transform.localPosition = new Vector3(transform.localPosition.x, 6.3f, transform.localPosition.z);
		transform.DOLocalMoveY(1.81f, 0.25f).SetEase(Ease.OutBack);

		transform.localRotation = Quaternion.Euler(0, 0, -1.5f);
		transform.DORotate(new Vector3(0, 0, 1.5f), 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear); 
	}

	public void Hide(){
		transform.DOKill();

		transform.DOLocalMoveY(6.3f, 0.25f).SetEase(Ease.InBack).OnComplete(delegate{
			gameObject.SetActive(false);
		});
	}
	#endregion
}
