/*
 * Endless sub-screen: it shows locked or unlocked play art. When a pending-unlock flag is set in
 * PlayerPrefs it keeps the locked art, shows a badge, and plays the unlock animation the next time
 * the screen becomes active. Pressing play while locked shows a localized dialog with the unlock
 * level. Otherwise it fills the manager's extras for an endless run and switches to the game
 * screen.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SubScreenEndless : SubScreen {
	[SerializeField] private tk2dBaseSprite sprPlayBg;
	[SerializeField] private tk2dBaseSprite sprPlayIcon;
	private bool isUnlocked;
	public override void Init(Vector2 startPosition, ScreenManager manager){
		base.Init(startPosition, manager);
		isUnlocked = DataController.PlayerData.IsEndlessUnlocked();
		// The unlocked art is used only when no animation is pending. An unlocked game with the
		// flag still set keeps the locked look, so the animation can change it later.
		if(isUnlocked && PlayerPrefs.GetInt(Keys.KEY_ENDLESSANIM, 0) == 0){
			((EndlessWindow)window).InitState(false);
			sprPlayBg.SetSprite("play_icon_bg/4");
			sprPlayIcon.SetSprite("icons/17");
		} else {
			((EndlessWindow)window).InitState(true);
			sprPlayBg.SetSprite("play_icon_bg/2");
			sprPlayIcon.SetSprite("icons/19");
		}
		InitNotification();
	}
	public void OnPlayPressed(){
		if(SubScreenController.IsScrolling){
			return;
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		if(ScenesManager.Instance.ShowBuyLivesDialog(false)){
			return;
		}
		if(!isUnlocked){
			// The localized message is formatted with GameConfig.ENDLESS_UNLOCK_LEVEL.
			manager.dialogController.ShowText(null, BaseDialog.ResultState.Negative, SmartLocalization.LanguageManager.Instance.GetTextValue("Dialog.Endless.Title"),
			                            string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Dialog.Endless.Message"), GameConfig.ENDLESS_UNLOCK_LEVEL));
		} else {
			// An empty level path, level -1 and bonus mode off are stored in extras before the
			// switch to the game screen.
			manager.extras.AddString(Keys.KEY_LEVEL_PATH, string.Empty);
			manager.extras.AddInt(Keys.KEY_PLAYING_LEVEL, -1);
			manager.extras.AddBool(Keys.KEY_BONUS_MODE, false);
			manager.mainScreenItem = SubScreenController.Item.Endless;
			manager.changeScreen(ScreenManager.ScreenType.Game);
		}
	}
	public override void OnSetActive(){
		base.OnSetActive();
		manager.mainScreenItem = SubScreenController.Item.Endless;
		// The flag is cleared right after the animation starts, so the unlock plays once. The
		// badge set from the same flag in InitNotification is cleared by the base call.
		if(PlayerPrefs.GetInt(Keys.KEY_ENDLESSANIM, 0) == 1){
			AnimateToUnlock();
			PlayerPrefs.SetInt(Keys.KEY_ENDLESSANIM, 0);
		}
	}
	public override void InitNotification(){
		if(PlayerPrefs.GetInt(Keys.KEY_ENDLESSANIM, 0) == 1){
			controlItem.SetNotification(true);
		} else {
			controlItem.SetNotification(false);
		}
	}
	private void AnimateToUnlock(){
		StartCoroutine(AnimUnlockCoroutine());
	}
	/// <summary>
	/// After a 0.3 s wait, the icons fade out over 0.4 s starting 0.5 s later and swap to the
	/// unlocked sprites when done. They fade back in over 0.4 s starting 1 s later, so the swap
	/// finishes at 0.9 s, before the fade-in begins.
	/// </summary>
	IEnumerator AnimUnlockCoroutine(){
		float duration = 0.4f;
		yield return new WaitForSeconds(0.3f);
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundDialogIn);
		((EndlessWindow)window).AnimateUnlock();
		sprPlayBg.DOFade(0f, duration).SetDelay(0.5f).OnComplete(() => {
			sprPlayBg.SetSprite("play_icon_bg/4");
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
}
