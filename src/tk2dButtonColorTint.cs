/*
 * Tints every sprite to the pressed or normal color over 0.1 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class tk2dButtonColorTint : ButtonAnim
{
	#region Fields
	[SerializeField] private Color normalColor = Color.white;
	[SerializeField] private Color pressedColor = new Color(0.79f, 0.79f, 0.79f, 1f);	
	#endregion

	#region Methods
	protected override void SetClickedState()
	{
		for(int i = 0; i < sprites.Length; i++){
			// Kills tweens tied to this sprite so that a running tint does not compete with the
			// new one.
			DOTween.Kill(sprites[i]);
			sprites[i].DOColor(pressedColor, 0.1f);
		}
	}

	protected override void SetNormalState()
	{
		for(int i = 0; i < sprites.Length; i++){
			DOTween.Kill(sprites[i]);
			sprites[i].DOColor(normalColor, 0.1f);
		}
	}
	#endregion
}
