using TMPro;
using UnityEngine;

/// <summary>
/// A dot of the gameplay pool: it wears the selected pin's sprite, a colour from the game colours
/// and, while it waits to be thrown, its number.
/// </summary>
public class GameDot : MonoBehaviour
{
	/// <summary>
	/// The selected pin's sprite, set by SubScreenPins; null until the pins screen has started.
	/// </summary>
	public tk2dSprite replacementSprite;

	[SerializeField]
	private tk2dSprite dotSprite;
	[SerializeField]
	private TextMeshPro numberText;

	private static readonly Color darkLabel = new Color(0.16f, 0.18f, 0.2f);

	/// <summary>
	/// Dresses the dot: the pin skin, the colour by id and the number (0 or less shows none).
	/// </summary>
	public void SetLook(int colorId, int number)
	{
		if (replacementSprite != null)
		{
			dotSprite.SetSprite(replacementSprite.Collection, replacementSprite.spriteId);
		}
		SetColor(colorId);
		numberText.text = number > 0 ? number.ToString() : string.Empty;
	}

	public void SetColor(int colorId)
	{
		dotSprite.color = DataController.GameColors.GetColorByName(colorId);
		numberText.color = DataController.GameColors.IsDarkLabel(colorId) ? darkLabel : Color.white;
	}
}
