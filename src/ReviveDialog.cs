/*
 * Offers a revive after a loss. ShowCoinBtn, ShowAdBtn and ShowNoInternetBtn each turn on one
 * button and turn off the other two. Show starts a 3-2-1 countdown that reports Negative, as the
 * back button does, if nothing is picked. The no-internet button plays a popup animation and sets
 * timerPaused, the flag shared with the countdown, so the countdown holds until the popup has
 * gone.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ReviveDialog : BaseDialog
{
	[SerializeField]
	private GameObject buttonAd;

	[SerializeField]
	private GameObject buttonCoins;

	[SerializeField]
	private GameObject buttonNoInternet;

	public TextMeshPro buttonCoinsValue;
	public TextMeshPro countDownText;

	public Transform noInternetPopup;
	public TextMeshPro noInternetPopupText;

	private bool timerPaused = false;

	public override void SetMessage(string message)
	{
	}

	public override void SetTitle(string title)
	{
	}

	#region Buttons

	private void OnReviveClicked()
	{
		onClickAction.Invoke(ResultState.Revive);
	}

	private void OnBackClicked()
	{
		onClickAction.Invoke(ResultState.Negative);
	}

	private void OnReviveAdClicked()
	{
		onClickAction.Invoke(ResultState.Revive_Ad);
	}

	private void OnReviveNoInternetClicked()
	{
		//appear popup - delay - go out

		timerPaused = true;
		noInternetPopup.DOKill();
		noInternetPopup.gameObject.SetActive(true);

		// Chain: slide to y -3.63, widen to x scale 1, hold 1.5 s, narrow to 0.2, slide back to
		// -2.28, with each step taking 0.25 s, about 2.5 s in all. The DOKill above first stops
		// any chain left from an earlier tap.
		noInternetPopup.DOLocalMoveY(-3.63f, 0.25f).OnComplete(() => {
			
			noInternetPopup.DOScaleX(1f, 0.25f).OnComplete(() => {
				
				noInternetPopup.DOScaleX(0.2f, 0.25f).SetDelay(1.5f).OnComplete(() => {

					noInternetPopup.DOLocalMoveY(-2.28f, 0.25f).OnComplete(() => {

						timerPaused = false;
						noInternetPopup.gameObject.SetActive(false);
					});

				});

			});

		});

	}

	#endregion Buttons

	public override void OnStart()
	{
		base.OnStart();
	}

	public override IEnumerator Show(DialogCallback callback)
	{
		yield return base.Show(callback);

		StartCoroutine(CountDownTimer());
	}

	public override float Hide()
	{
		return base.Hide();
	}

	IEnumerator CountDownTimer()
	{
		// Shows 3, 2, 1 for 0.9 s each, about 2.7 s when unpaused. The pause flag is only checked
		// after each wait, so a tap holds the countdown before the next number, not during the
		// current one.
		for (int i = 2; i >= 0; i--)
		{
			countDownText.text = (i + 1) + string.Empty;
			yield return new WaitForSeconds(0.9f);

			while (timerPaused)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		while (timerPaused)
		{
			yield return new WaitForEndOfFrame();
		}
		OnBackClicked();
	}

	public void ShowCoinBtn(int price)
	{
		noInternetPopup.gameObject.SetActive(false);
		buttonNoInternet.SetActive(false);
		buttonAd.SetActive(false);
		buttonCoins.SetActive(true);
		buttonCoinsValue.text = price + string.Empty;
	}

	public void ShowAdBtn()
	{
		noInternetPopup.gameObject.SetActive(false);
		buttonNoInternet.SetActive(false);
		buttonAd.SetActive(true);
		buttonCoins.SetActive(false);
	}

	public void ShowNoInternetBtn()
	{	
		Debug.Log("Show No Internet Btn");

		buttonNoInternet.SetActive(true);
		buttonAd.SetActive(false);
		buttonCoins.SetActive(false);
		noInternetPopup.gameObject.SetActive(true);
		// Matches the x scale and y where the popup animation ends, so the popup rests where that
		// animation slides from and back to.
		noInternetPopup.localScale = new Vector3(0.2f, 1f, 1f);
		noInternetPopup.localPosition = new Vector3(0f, -2.28f, 0f);
	}
}
