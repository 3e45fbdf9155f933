/*
 * Bonus sub-screen: it checks at setup whether the first bonus track may be played and shows the
 * play background to match. Its play button either opens the window or starts that bonus level. A
 * PlayerPrefs flag set during a locked check makes the badge appear once, on a later setup where
 * the track has become playable.
 */
using UnityEngine;

public class SubScreenBonus : SubScreen {
	[SerializeField] private tk2dBaseSprite sprPlayBg;
	private bool isPlayable;

	public override void Init(Vector2 startPosition, ScreenManager manager){
		base.Init(startPosition, manager);
		// Cached here so the play button and the badge logic agree with the sprite chosen below.
		isPlayable = IsPlayable();
		if(!isPlayable){
			sprPlayBg.SetSprite("play_icon_bg/2");
		} else {
			sprPlayBg.SetSprite("play_icon_bg/0");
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
		if(!isPlayable){
			// While locked, pressing play only opens the window.
			window.OnButtonClicked();
		} else {
			ScreenManager.Instance.InitLevelData(DataController.PlayerData.GetBonusLevel(0), true, "bonus_1/");
			SoundManager.Instance.PlaySound(SoundManager.Instance.soundButton);
			manager.mainScreenItem = SubScreenController.Item.Bonus;
			manager.changeScreen(ScreenManager.ScreenType.Game);
		}
	}
	/// <summary>
	/// Checks every border the bonus progress has reached, and for each one requires the current
	/// level to be at least the matching unlock level. It returns false at the first failure.
	/// Example: borders {10, 20}, unlock levels {30, 60}, bonus level 15, current level 25: 15 ≥ 10
	/// and 25 &lt; 30, so the result is false. It also writes KEY_NOT_BONUS = 1, which
	/// InitNotification uses later.
	/// </summary>
	public static bool IsPlayable(){
		int level = DataController.PlayerData.GetBonusLevel(0);
		for(int i = 0; i < HorizontalBonusLevelItem.borders.Length; i++){
			if(level >= HorizontalBonusLevelItem.borders[i]){
				if(DataController.PlayerData.GetCurrentLevel() < HorizontalBonusLevelItem.unlockLvls[i]){
					PlayerPrefs.SetInt(Keys.KEY_NOT_BONUS, 1);
					return false;
				}
			}
		}
		return true;
	}
	public override void OnSetActive(){
		base.OnSetActive();
		manager.mainScreenItem = SubScreenController.Item.Bonus;
	}
	public override void InitNotification(){
		// The badge shows only when a locked result was stored earlier and the track is playable
		// now. The flag is then reset to 0, so the badge is shown just once.
		if(isPlayable && PlayerPrefs.GetInt(Keys.KEY_NOT_BONUS) == 1){
			controlItem.SetNotification(true);
			PlayerPrefs.SetInt(Keys.KEY_NOT_BONUS, 0);
		} else {
			controlItem.SetNotification(false);
		}
	}
	public override void OnBackPressed(){
		if(window.CurrentState == WindowController.State.Opened){
			window.SetState(WindowController.State.Closed);
		} else {
			ScreenManager.Instance.QuitApp();
		}
	}
}
