/*
 * Switches menu and in-game visuals between a dark and a light theme. ReloadTheme toggles
 * background objects and shadow sets, swaps each referenced tk2d sprite to the same-named sprite
 * in another collection, and recolors texts, dialog backgrounds and borders. The referenced
 * objects are used without null checks. getInGameCollection picks a collection from the saved
 * dark-theme flag.
 */
using System;
using TMPro;
using UnityEngine;

public class DarkThemeMenuController : MonoBehaviour
{
	[Header("Menu switch btn")]
	public tk2dSprite menuSwitchBtn;
	public GameObject menuSwitchDay;
	public GameObject menuSwitchNight;
	
	[Header("CollectionReferences")]
	public tk2dSpriteCollection menuCollection;
	public tk2dSpriteCollection darkCollection;
	public tk2dSpriteCollection circleCollection;
	
	public GameObject lightMainBackground;
	public GameObject darkMainBackground;
	public tk2dSprite menu_bg1;
	public tk2dSprite menu_bg2;
	public tk2dSprite colorPin;
	public tk2dSprite[] dialog_top;
	public tk2dSprite[] playBG;
	public tk2dSprite buttonConnect;
	public tk2dSlicedSprite[] dots_bg;
	public tk2dSprite pauseBtn;
	public tk2dSprite[] covers;
	
	
	public GameObject[] topShadowWhite;
	public GameObject[] topShadowBlack;
	
	public TextMeshPro[] dialogTexts;
	
	public tk2dSlicedSprite[] dialogBgToColor;
	public tk2dSprite[] dialogSpriteToColor;
	public TextMeshPro[] fontMaterialToChange;
	public tk2dSlicedSprite transitionSprite;

	[Header("Icons")]
	public tk2dSprite icon_Settings;
	public tk2dSprite icon_Settings_Result;
	public tk2dSprite[] luckyWheelCircleBorder;

	/// <summary>
	/// Written in dark mode; light mode puts fontColorOriginal back on dialogTexts.
	/// </summary>
	private Color dialogBgColorWhenBlack = new Color(0.16862746f, 0.2f, 0.231372544f);
	private Color fontColorOriginal = new Color(0.419607848f, 0.49803922f, 0.5411765f);

	/// <summary>
	/// The light branch takes dots_bg, pause2 and cover from circleCollection rather than
	/// menuCollection.
	/// </summary>
	public void ReloadTheme(bool isDark)
	{
		Debug.Log("Is dark :: " + isDark);
		darkMainBackground.SetActive(isDark);
		lightMainBackground.SetActive(!isDark);
		
		if (isDark)
		{
			menu_bg1.SetSprite(darkCollection.spriteCollection, "menu_bg");
			menu_bg2.SetSprite(darkCollection.spriteCollection, "menu_bg");
			
			menuSwitchDay.SetActive(true);
			menuSwitchNight.SetActive(false);

			// In dark mode a dialog_top sprite whose name contains "topBg" moves to y -1.29 and
			// the others to y 1.29; the light branch puts every one back at the local origin.
			foreach (var sprite in dialog_top)
			{
				sprite.SetSprite(darkCollection.spriteCollection, "dialog_top");
				if (sprite.name.Contains("topBg"))
					sprite.transform.localPosition = new Vector3(0, -1.29f, 0);
				else
					sprite.transform.localPosition = new Vector3(0, 1.29f, 0);
			}
			
			colorPin.SetSprite(darkCollection.spriteCollection, "color_pin");

			foreach (var sprite in playBG)
			{
				sprite.SetSprite(darkCollection.spriteCollection, "play_bg");
			}
			
			buttonConnect.SetSprite(darkCollection.spriteCollection, "buton_conect");

			foreach (var sprite in dots_bg)
			{
				sprite.SetSprite(darkCollection.spriteCollection, "dots_bg");
			}
			
			pauseBtn.SetSprite(darkCollection.spriteCollection, "pause2");

			foreach (var sprite in covers)
			{
				sprite.SetSprite(darkCollection.spriteCollection, "cover");
			}
			
			foreach (GameObject obj in topShadowWhite)
			{
				obj.SetActive(false);
			}
			
			foreach (GameObject obj in topShadowBlack)
			{
				obj.SetActive(true);
			}

			foreach (TextMeshPro tx in dialogTexts)
			{
				tx.color = Color.white;
			}

			foreach (tk2dSlicedSprite sp in dialogBgToColor)
			{
				sp.color = dialogBgColorWhenBlack;
			}

			foreach (tk2dSprite bg in dialogSpriteToColor)
			{
				// Only RGB changes; each sprite keeps its current alpha, so faded sprites stay
				// faded.
				bg.color = new Color(0.14509805f, 0.1764706f, 0.20784314f, bg.color.a);
			}				
			
			foreach (TextMeshPro tx in fontMaterialToChange)
			{
				// fontSharedMaterial is the material shared by every text that uses it, so this
				// underlay color reaches those texts as well, not only the listed ones.
				tx.fontSharedMaterial.SetColor("_UnderlayColor", Color.black);
			}

			foreach (var sprite in luckyWheelCircleBorder)
			{
				sprite.color = new Color(1, 1, 1, 0.5f);
			}
			icon_Settings.SetSprite(darkCollection.spriteCollection, "icons_dark/5");
			icon_Settings_Result.SetSprite(darkCollection.spriteCollection, "icons_dark/5");
			
			transitionSprite.color = dialogBgColorWhenBlack;
		}
		else
		{
			menu_bg1.SetSprite(menuCollection.spriteCollection, "menu_bg");
			menu_bg2.SetSprite(menuCollection.spriteCollection, "menu_bg");
			
			menuSwitchDay.SetActive(false);
			// The night switch sprite is replaced only when the flag equals 1; otherwise its
			// current sprite is left as it is.
			if (DataController.shopData.tryNightThemePassed == 1)
			{
				menuSwitchNight.GetComponent<tk2dSlicedSprite>().SetSprite(menuCollection.spriteCollection, "buton_google_off");
			}
			menuSwitchNight.SetActive(true);

			foreach (var sprite in dialog_top)
			{
				sprite.SetSprite(menuCollection.spriteCollection, "dialog_top");
				sprite.transform.localPosition = Vector3.zero;
			}
			
			colorPin.SetSprite(menuCollection.spriteCollection, "color_pin");
			foreach (var sprite in playBG)
			{
				sprite.SetSprite(menuCollection.spriteCollection, "play_bg");
			}
			
			buttonConnect.SetSprite(menuCollection.spriteCollection, "buton_conect");
			foreach (var sprite in dots_bg)
			{
				sprite.SetSprite(circleCollection.spriteCollection, "dots_bg");
			}
			
			pauseBtn.SetSprite(circleCollection.spriteCollection, "pause2");
			foreach (var sprite in covers)
			{
				sprite.SetSprite(circleCollection.spriteCollection, "cover");
			}
			
			foreach (GameObject obj in topShadowWhite) {
				obj.SetActive(true);
			}
			
			foreach (GameObject obj in topShadowBlack) {
				obj.SetActive(false);
			}

			foreach (TextMeshPro tx in dialogTexts)
			{
				tx.color = fontColorOriginal;
			}
			
			foreach (tk2dSlicedSprite sp in dialogBgToColor)
			{
				sp.color = Color.white;
			}

			foreach (tk2dSprite bg in dialogSpriteToColor)
			{
				bg.color = new Color(0.8666667f, 0.882352948f, 0.894117653f, bg.color.a);
			}
			
			foreach (TextMeshPro tx in fontMaterialToChange)
			{
				tx.fontSharedMaterial.SetColor("_UnderlayColor", Color.white);
			}
			
			foreach (var sprite in luckyWheelCircleBorder)
			{
				sprite.color = new Color(1, 1, 1, 1f);
			}
			
			icon_Settings.SetSprite(menuCollection.spriteCollection, "icons/5");
			icon_Settings_Result.SetSprite(menuCollection.spriteCollection, "icons/5");
			
			transitionSprite.color = new Color(0.8666667f, 0.882352948f, 0.894117653f);
		}
	}

	/// <summary>
	/// Returns the dark collection when darkThemeEnabled equals 1 and the circle collection for any
	/// other value. These are the same sources ReloadTheme uses for dots_bg, pause2 and cover.
	/// </summary>
	public tk2dSpriteCollectionData getInGameCollection()
	{
		return DataController.shopData.darkThemeEnabled == 1 ? darkCollection.spriteCollection : circleCollection.spriteCollection;
	}
}
