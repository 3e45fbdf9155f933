// Scene 1, the main scene, as its scene file would hold it: every object of the game, made in code, with
// the serialized fields the scripts use set by name. Objects are created in the order their Awake needs
// (the engine calls Awake+OnEnable in creation order once the builder returns): the camera, ScenesManager
// (it loads the data), the persistent services, ScreenManager, the theme, the three screens, the dialogs.
// Names are unique and readable: they are what the player's `tap` and `show` use.
// The parts: MainScene.Menu.cs (ScreenMain and its five sections), MainScene.Result.cs (ScreenResult),
// MainScene.Gameplay.cs (ScreenGameplay), MainScene.Dialogs.cs (DialogController and the nine dialogs,
// the achievement popup), MainScene.Theme.cs (DarkThemeMenuController), MainScene.Parts.cs (shapes).
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Player
{
	public static partial class MainScene
	{
		// Assets (fonts, materials, sprite collections): made once, as the project holds them.
		internal static TextMeshProFont FontNormal, FontRussian, FontChina;
		internal static Material WhiteMaterial, WhiteMaterialRussian, WhiteMaterialChina;
		internal static tk2dSpriteCollectionData MenuData, DarkData, CircleData;

		private static ScreenManager screenManager;
		private static ScreenMain screenMain;
		private static ScreenResult screenResult;
		private static ScreenGameplay screenGameplay;
		private static DialogController dialogController;

		public static void Build()
		{
			Theme.Clear();
			Assets();

			GameObject cam = Kit.Go("Main Camera", (Component)null, 0f, 0f, -10f);
			cam.tag = "MainCamera";
			cam.Add<Camera>().orthographicSize = 5f;

			// Fonts first: every localized text reaches FontManager.Instance when it wakes.
			Kit.Go("FontManager").Add<FontManager>(
				"fontNormal", FontNormal, "fontRussian", FontRussian, "fontChina", FontChina,
				"whiteMaterial", WhiteMaterial, "whiteMaterialRussian", WhiteMaterialRussian, "whiteMaterialChina", WhiteMaterialChina);
			BuildScenesManager();
			BuildServices();

			GameObject smGo = Kit.Go("ScreenManager");
			screenManager = smGo.Add<ScreenManager>();
			ParticleSystem hearts = Kit.Go("HeartParticles", smGo).Add<ParticleSystem>();
			tk2dSlicedSprite transition = Sliced(smGo, "TransitionFlash", "white", 1080f, 1920f);
			transition.gameObject.SetActive(false);
			Theme.transition = transition;

			GameObject theme = Kit.Go("DarkTheme");
			DarkThemeMenuController dark = theme.Add<DarkThemeMenuController>();
			BuildBackground();

			BuildScreenMain();
			BuildScreenResult();
			BuildScreenGameplay();
			BuildDialogs();
			AchievementPopup popup = BuildAchievementPopup();

			Kit.Fill(screenManager,
				"screens", new Screen[] { screenMain, screenResult, screenGameplay },
				"dialogController", dialogController,
				"mainScreenItem", SubScreenController.Item.Arcade,
				"darkThemeMenuController", dark,
				"achievementController", popup,
				"particles_hearths", hearts);
			Theme.Wire(dark);
			Kit.Fill(sceneIap, "scrMan", screenManager);
		}

		private static void Assets()
		{
			FontNormal = new TextMeshProFont { name = "Font Normal", material = new Material { name = "Font Normal Material" } };
			FontRussian = new TextMeshProFont { name = "Font Russian", material = new Material { name = "Font Russian Material" } };
			FontChina = new TextMeshProFont { name = "Font China", material = new Material { name = "Font China Material" } };
			WhiteMaterial = new Material { name = "Font Normal White" };
			WhiteMaterialRussian = new Material { name = "Font Russian White" };
			WhiteMaterialChina = new Material { name = "Font China White" };
			MenuData = new tk2dSpriteCollectionData("menu");
			DarkData = new tk2dSpriteCollectionData("menu_dark");
			CircleData = new tk2dSpriteCollectionData("circle");
		}

		private static IAPurchaser sceneIap;

		/// <summary>ScenesManager with the in-app controller and analytics on the same (persistent) object.</summary>
		private static void BuildScenesManager()
		{
			GameObject go = Kit.Go("ScenesManager");
			GameObject reset = Kit.Go("ResetButton", go);
			Sprite(reset, "ResetButtonBg", "buton_google_off");
			Loc(reset, "ResetButtonText", "Menu.Reset");
			GameObject rooted = Kit.Go("RootedWarning", go);
			Loc(rooted, "RootedWarningText", "Dialog.Error");
			rooted.SetActive(false);

			ScenesManager sm = go.Add<ScenesManager>(
				"resetBtn", reset,
				"isRootedWarning", rooted,
				"activeScene", ScenesManager.SceneName.Main);
			Click(reset, sm, "DeletePlayerPrefs");
			sceneIap = go.Add<IAPurchaser>();
			GoogleAnalyticsV4 ga = go.Add<GoogleAnalyticsV4>();
			Analytics analytics = go.Add<Analytics>("googleAnalytics", ga);
			Kit.Fill(sm, "analytics", analytics, "inappController", sceneIap);
		}

		/// <summary>Sound, network, ads and push: persistent services the screens reach by Instance.</summary>
		private static void BuildServices()
		{
			GameObject sound = Kit.Go("SoundManager");
			AudioSource sfx = sound.Add<AudioSource>();
			sfx.playOnAwake = false;
			AudioSource music = Kit.Go("Music", sound).Add<AudioSource>();
			music.clip = Clip("music_menu");
			music.loop = true;
			music.playOnAwake = false;
			AudioSource wheel = Kit.Go("WheelMusic", sound).Add<AudioSource>();
			wheel.clip = Clip("music_lucky_wheel");
			wheel.loop = true;
			wheel.playOnAwake = false;
			sound.Add<SoundManager>(
				"soundButton", Clip("button"),
				"soundAchievement", Clip("achievement"),
				"soundLose", Clip("lose"),
				"soundWin", Clip("win"),
				"soundPin", Clip("pin"),
				"soundPinJoin", Clip("pin_join"),
				"soundDialogIn", Clip("dialog_in"),
				"soundCardChange", Clip("card_change"),
				"soundWheel", Clip("wheel"),
				"soundCircleWin", Clip("circle_win"),
				"soundCircleLose", Clip("circle_lose"),
				"coinsRepeat", Clip("coins_repeat"),
				"coinsEnd", Clip("coins_end"),
				"musicSource", music,
				"wheelSource", wheel);

			Kit.Go("NetworkTools").Add<NetworkTools>();
			Kit.Go("AdsController").Add<AdsController>();
			Kit.Go("PushNotifications").Add<CrossPlatformPushNotificationController>(
				"_IOSOneSignalId", "ios-onesignal-app-id",
				"_androidOneSignalId", "android-onesignal-app-id",
				"_gmsAppId", "gms-app-id");
		}

		private static AudioClip Clip(string name)
		{
			return new AudioClip { name = name, length = 1f };
		}

		/// <summary>The menu background: the light and dark pictures the theme switches between.</summary>
		private static void BuildBackground()
		{
			GameObject bg = Kit.Go("Background", (Component)null, 0f, 0f, 10f);
			GameObject light = Kit.Go("LightBackground", bg);
			Theme.menuBg1 = Sprite(light, "MenuBgLight", "menu_bg");
			GameObject darkBg = Kit.Go("DarkBackground", bg);
			Theme.menuBg2 = Sprite(darkBg, "MenuBgDark", "menu_bg");
			darkBg.SetActive(false);
			Theme.lightBackground = light;
			Theme.darkBackground = darkBg;
		}
	}
}
