/*
 * Multiplayer sub-screen: its badge follows a PlayerPrefs unlock flag, and back closes the open
 * window or quits. A dialog result of Positive starts a match by switching to the network game
 * scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SubScreenMultiplayer : SubScreen {
	[SerializeField] private tk2dBaseSprite sprPlayBg;
	[SerializeField] private tk2dBaseSprite sprPlayIcon;
	private bool isUnlocked;
	public override void Init(Vector2 startPosition, ScreenManager manager){
	}
	public override void OnSetActive(){
	}
	public override void InitNotification(){
		// The badge stays on while KEY_MULTIPLAYERANIM is 1. This method never clears the flag.
		if(PlayerPrefs.GetInt(Keys.KEY_MULTIPLAYERANIM, 0) == 1){
			controlItem.SetNotification(true);
		} else {
			controlItem.SetNotification(false);
		}
	}
	/// <summary>
	/// Same timing as the endless unlock, with the fade-out finished before the fade-in starts 1 s
	/// after the tweens begin.
	/// </summary>
	private IEnumerator AnimUnlockCoroutine(){
		float duration = 0.4f;
		yield return new WaitForSeconds(0.3f);
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundDialogIn);
		((MultiplayerWindow)window).AnimateUnlock();
		sprPlayBg.DOFade(0f, duration).SetDelay(0.5f).OnComplete(() => {
			sprPlayBg.SetSprite("play_icon_bg/3");
		});
		sprPlayIcon.DOFade(0f, duration).SetDelay(0.5f).OnComplete(() => {
			sprPlayIcon.SetSprite("icons/17");
		});
		sprPlayBg.DOFade(1f, duration).SetDelay(1f);
		sprPlayIcon.DOFade(1f, duration).SetDelay(1f);
	}
	public override void OnBackPressed(){
		if(window.CurrentState == WindowController.State.Opened){
			window.SetState(WindowController.State.Closed);
		} else {
			ScreenManager.Instance.QuitApp();
		}
	}
	public void OnPlayPressed(){
	}
	private void OnPlayerDialogClosed(BaseDialog.ResultState result){
		// Any result other than Positive leaves the screen as it is.
		if(result == BaseDialog.ResultState.Positive){
			StartMatch();
		}
	}
	private void StartMatch(){
		// Extra data 1 is stored before the scene change to NetworkGame.
		ScenesManager.Instance.SetExtraData(1);
		ScenesManager.Instance.ChangeScene(ScenesManager.SceneName.NetworkGame);
	}
}
