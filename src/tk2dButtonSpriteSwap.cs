/*
 * Instantly sets every listed sprite to the pressed or normal sprite name, with no tween, on each
 * ButtonAnim transition.
 */
using UnityEngine;
using DG.Tweening;

public class tk2dButtonSpriteSwap : ButtonAnim
{
	#region Fields
	[SerializeField] private string normalSprite = "buton_google_off";		
	[SerializeField] private string pressedSprite = "buton_google_on";		
	#endregion

	#region Methods
	protected override void SetClickedState(){
		for(int i = 0; i < sprites.Length; i++){
			sprites[i].SetSprite(pressedSprite);
		}
	}

	protected override void SetNormalState(){
		for(int i = 0; i < sprites.Length; i++){
			sprites[i].SetSprite(normalSprite);
		}
	}
	#endregion
}
