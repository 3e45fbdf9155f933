/*
 * Arcade sub-screen: it never shows a badge, and its play button starts the player's current level
 * in the game screen. Back closes the open window first and otherwise quits the app.
 */
using UnityEngine;

public class SubScreenArcade : SubScreen {
	public override void Init(Vector2 startPosition, ScreenManager manager){
		base.Init(startPosition, manager);
		InitNotification();
	}
	public override void InitNotification(){
		controlItem.SetNotification(false);
	}
	/// <summary>
	/// An open window takes priority, so one back press closes it and a second press quits.
	/// </summary>
	public override void OnBackPressed(){
		if(window.CurrentState == WindowController.State.Opened){
			window.SetState(WindowController.State.Closed);
		} else {
			ScreenManager.Instance.QuitApp();
		}
	}
	/// <summary>
	/// Taps that end a swipe are ignored, and play is abandoned when the buy-lives dialog is shown
	/// instead.
	/// </summary>
	public void OnPlayClicked(){
		if(SubScreenController.IsScrolling){
			return;
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		if(ScenesManager.Instance.ShowBuyLivesDialog(false)){
			return;
		}
		
		ScreenManager.Instance.InitLevelData(DataController.PlayerData.GetCurrentLevel());
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
		// The main-screen item is recorded before the switch to the game screen.
		manager.mainScreenItem = SubScreenController.Item.Arcade;
		manager.changeScreen(ScreenManager.ScreenType.Game);
	}
	public override void OnSetActive(){
		base.OnSetActive();
		manager.mainScreenItem = SubScreenController.Item.Arcade;
	}
}
