// The night theme's links: DarkThemeMenuController gets its three sprite collections and every object it
// swaps or recolours, collected while the screens and dialogs are built.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Player
{
	public static partial class MainScene
	{
		/// <summary>
		/// Static holder for the objects the night theme acts on. The screen and dialog builders
		/// fill it, and Wire hands it all to DarkThemeMenuController at the end of MainScene.Build.
		/// </summary>
		internal static class Theme
		{
			public static tk2dSprite menuSwitchBtn;
			public static GameObject menuSwitchDay, menuSwitchNight;
			public static GameObject lightBackground, darkBackground;
			public static tk2dSprite menuBg1, menuBg2, colorPin, buttonConnect, pauseBtn, iconSettings, iconSettingsResult;
			public static tk2dSlicedSprite transition;
			/// <summary>
			/// The lists below only grow while screens and dialogs are built, in creation order.
			/// Nothing removes single entries; only Clear empties them.
			/// </summary>
			public static readonly List<tk2dSprite> dialogTop = new List<tk2dSprite>();
			public static readonly List<tk2dSprite> playBg = new List<tk2dSprite>();
			public static readonly List<tk2dSlicedSprite> dotsBg = new List<tk2dSlicedSprite>();
			public static readonly List<tk2dSprite> covers = new List<tk2dSprite>();
			public static readonly List<GameObject> shadowWhite = new List<GameObject>();
			public static readonly List<GameObject> shadowBlack = new List<GameObject>();
			public static readonly List<TextMeshPro> dialogTexts = new List<TextMeshPro>();
			public static readonly List<tk2dSlicedSprite> dialogBg = new List<tk2dSlicedSprite>();
			public static readonly List<tk2dSprite> dialogSprites = new List<tk2dSprite>();
			public static readonly List<TextMeshPro> fontMaterial = new List<TextMeshPro>();
			public static readonly List<tk2dSprite> luckyWheelBorder = new List<tk2dSprite>();

			/// <summary>
			/// MainScene.Build calls this first. The lists are readonly and only appended to, so
			/// without it a second build would keep the first build's objects next to the new ones.
			/// </summary>
			public static void Clear()
			{
				menuSwitchBtn = null;
				menuSwitchDay = menuSwitchNight = lightBackground = darkBackground = null;
				menuBg1 = menuBg2 = colorPin = buttonConnect = pauseBtn = iconSettings = iconSettingsResult = null;
				transition = null;
				dialogTop.Clear();
				playBg.Clear();
				dotsBg.Clear();
				covers.Clear();
				shadowWhite.Clear();
				shadowBlack.Clear();
				dialogTexts.Clear();
				dialogBg.Clear();
				dialogSprites.Clear();
				fontMaterial.Clear();
				luckyWheelBorder.Clear();
			}

			/// <summary>A shadow pair under a top bar: the light one shows by day, the dark one by night.</summary>
			public static void Shadows(GameObject parent, string prefix, float y)
			{
				// Both sprites of a pair are added in the same call, so entry i of shadowWhite and
				// entry i of shadowBlack always sit under the same bar at the same height y.
				shadowWhite.Add(Sprite(parent, prefix + "ShadowWhite", "top_shadow_white", 0f, y).gameObject);
				GameObject black = Sprite(parent, prefix + "ShadowBlack", "top_shadow_black", 0f, y).gameObject;
				// The dark shadow starts hidden because the scene starts in the day look, matching
				// DarkBackground being switched off in BuildBackground.
				black.SetActive(false);
				shadowBlack.Add(black);
			}

			/// <summary>A dialog's frame: its top sprite and background join the theme, its texts too.</summary>
			public static void Frame(tk2dSprite top, tk2dSlicedSprite bg, params TextMeshPro[] texts)
			{
				// A null top or background is skipped, so a dialog without one of them adds
				// nothing to that list.
				if (top != null) dialogTop.Add(top);
				if (bg != null) dialogBg.Add(bg);
				foreach (TextMeshPro t in texts)
				{
					dialogTexts.Add(t);
					// Each text joins both lists, so the controller gets it once among the texts
					// it recolours and once among those whose font material changes.
					fontMaterial.Add(t);
				}
			}

			/// <summary>
			/// Must run after every builder. ToArray copies each list as it stands now, so objects
			/// added afterwards never reach the controller.
			/// </summary>
			public static void Wire(DarkThemeMenuController dark)
			{
				// Kit.Fill takes name/value pairs that name the controller's fields. The three
				// collections wrap MenuData, DarkData and CircleData, so Assets must have run
				// first.
				Kit.Fill(dark,
					"menuSwitchBtn", menuSwitchBtn,
					"menuSwitchDay", menuSwitchDay,
					"menuSwitchNight", menuSwitchNight,
					"menuCollection", new tk2dSpriteCollection { spriteCollection = MenuData },
					"darkCollection", new tk2dSpriteCollection { spriteCollection = DarkData },
					"circleCollection", new tk2dSpriteCollection { spriteCollection = CircleData },
					"lightMainBackground", lightBackground,
					"darkMainBackground", darkBackground,
					"menu_bg1", menuBg1,
					"menu_bg2", menuBg2,
					"colorPin", colorPin,
					"dialog_top", dialogTop.ToArray(),
					"playBG", playBg.ToArray(),
					"buttonConnect", buttonConnect,
					"dots_bg", dotsBg.ToArray(),
					"pauseBtn", pauseBtn,
					"covers", covers.ToArray(),
					"topShadowWhite", shadowWhite.ToArray(),
					"topShadowBlack", shadowBlack.ToArray(),
					"dialogTexts", dialogTexts.ToArray(),
					"dialogBgToColor", dialogBg.ToArray(),
					"dialogSpriteToColor", dialogSprites.ToArray(),
					"fontMaterialToChange", fontMaterial.ToArray(),
					"transitionSprite", transition,
					"icon_Settings", iconSettings,
					"icon_Settings_Result", iconSettingsResult,
					"luckyWheelCircleBorder", luckyWheelBorder.ToArray());
			}
		}
	}
}
