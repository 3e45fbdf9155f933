/*
 * Keeps one tab open and moves the scroll content to match it. Init sets each tab's resting state
 * and gives the content its starting index. OnTabPressed opens the clicked tab, closes the others
 * and records the opened index. It then swipes the content left when that index is 1 and right
 * otherwise.
 */
using UnityEngine;

public class TabController : MonoBehaviour
{
	#region Fields
	[SerializeField] private HorizontalScrollController content;
	[SerializeField] private TabItem[] tabs;

	private int activeIdx;
	#endregion

	#region Methods
	public void Init(int selectedIdx)
	{	
		for(int i = 0; i < tabs.Length; i++){
			if(i == selectedIdx){
				tabs[i].Init(TabItem.State.Opened);
			}
			else{
				tabs[i].Init(TabItem.State.Closed);
			}
		}

		activeIdx = selectedIdx;
		content.Init(selectedIdx);
	}

	public void OnTabPressed(tk2dUIItem clicked){
		TabItem item = clicked.GetComponent<TabItem>();

		// ChangeState returns false if the tab is already open, so tapping it again does nothing.
		if(item.ChangeState(TabItem.State.Opened)){
			SoundManager.Instance.PlaySound(SoundManager.Instance.soundCardChange);
			for(int i = 0; i < tabs.Length; i++){
				if(tabs[i] != item){
					tabs[i].ChangeState(TabItem.State.Closed);
				}

				if(tabs[i].CurrState == TabItem.State.Opened){
					activeIdx = i;
				}
			}

			if(activeIdx == 1){
				content.SwipeLeft(activeIdx);
			}
			else{
				content.SwipeRight(activeIdx);
			}
		}
	}

	public void HideDataAnim(){
		content.HideAnim();
	}
	#endregion
}
