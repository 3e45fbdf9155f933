// ScreenMain: the menu. Its top bar (coins, lives), the side buttons (settings, night switch, special
// offer, lucky wheel), the night theme trial, the controls panel (five tabs) and SubScreenController
// with its five sections from left to right: Endless, Bonus, Arcade, Pins, Shop, each with its window.
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;

namespace Player
{
	public static partial class MainScene
	{
		/// <summary>
		/// BuildPins sets this.
		/// </summary>
		private static SubScreenPins subScreenPins;

		/// <summary>
		/// Build order matters. The tabs are made before the sections because each section takes
		/// its tab, and the arcade section exists before ArcadeBlocker searches it.
		/// </summary>
		private static void BuildScreenMain()
		{
			GameObject go = Kit.Go("ScreenMain");
			screenMain = go.AddComponent<ScreenMain>();
			tk2dSprite bg = Sprite(go, "ScreenMainBg", "menu_frame");
			AnimationController anim = Anim(go, Fade(bg, 0.25f));
			Theme.colorPin = Sprite(go, "Logo", "color_pin", 0f, 3.3f);

			// Top bar: coins (opens the shop) and lives (the buy-lives dialog).
			GameObject top = Kit.Go("MainTopBar", go, 0f, 4.5f);
			Theme.Shadows(top, "MainTop", -0.5f);
			GameObject coins = Button(top, "MainCoins", screenMain, "OnCoinsClicked", 1.5f, 0f);
			tk2dSprite coinIcon = Sprite(coins, "MainCoinIcon", "coin", -0.55f, 0f);
			tk2dSprite coinOverlay = Sprite(coins, "MainCoinOverlay", "coin_white", -0.55f, 0f);
			// The white overlay sits over the coin icon at the same place and starts at alpha 0.
			coinOverlay.color = new Color(1f, 1f, 1f, 0f);
			TextMeshPro coinText = Text(coins, "MainCoinsText", "0", 0.25f, 0f);
			CountdownAnimation lives = LivesButton(top, "Main", -1.5f, 0f, screenMain, "OnLivesClicked");

			// Side buttons; ScreenMain slides them in and out. Settings and the night switch slide sideways
			// (to local x 1.88 and -1.88 when hidden): their holders put those places beyond the screen edge.
			GameObject settingsHolder = Kit.Go("SettingsHolder", go, 1.4f, 3.6f);
			// With the holder at x 1.4 and local x 1.88, the hidden button sits 3.28 right of
			// ScreenMain's centre.
			GameObject settings = Button(settingsHolder, "SettingsButton", screenMain, "OnSettingsClicked", 1.88f, 0f);
			Theme.iconSettings = Sprite(settings, "SettingsIcon", "icons/5");

			GameObject switchHolder = Kit.Go("DarkSwitchHolder", go, -1.3f, 2.7f);
			// With the holder at x -1.3 and local x -1.88, the hidden switch sits at x -3.18.
			GameObject darkSwitch = Button(switchHolder, "DarkSwitchButton", screenMain, "OnDarkThemeClicked", -1.88f, 0f);
			Theme.menuSwitchBtn = darkSwitch.Add<tk2dSprite>();
			Theme.menuSwitchBtn.SetSprite(MenuData, "night_switch");
			GameObject switchDay = Sprite(darkSwitch, "DarkSwitchDay", "icons/day").gameObject;
			// The switch starts with the night plate showing and the day icon hidden.
			switchDay.SetActive(false);
			tk2dSlicedSprite switchNightSprite = Sliced(darkSwitch, "DarkSwitchNight", "buton_google_on", 120f, 60f);
			GameObject switchNight = switchNightSprite.gameObject;
			Loc(switchNight, "DarkSwitchNightText", "Menu.Night", 0f, 0f, 3f);
			Theme.menuSwitchDay = switchDay;
			Theme.menuSwitchNight = switchNight;

			// The offer button slides up and down (local y 4.05 shown, 1.35 and 1.32 hidden): its holder puts the
			// hidden places below the screen edge.
			GameObject offerHolder = Kit.Go("OfferHolder", go, 0f, -7.5f);
			// The holder is at y -7.5. Hidden at local 1.35, the button is at -6.15; shown at
			// 4.05, it is at -3.45.
			GameObject offer = Button(offerHolder, "SpecialOfferButton", screenMain, "OnSpecialOfferClicked", 1.3f, 1.35f);
			Sprite(offer, "SpecialOfferIcon", "crazy_offer");
			Loc(offer, "SpecialOfferLabel", "Shop.SpecialOffer", 0f, 0.45f, 3f);
			TextMeshPro offerTimer = Text(offer, "SpecialOfferTimer", string.Empty, 0f, -0.45f, 3f);
			CountdownAnimation offerCountdown = offer.Add<CountdownAnimation>(
				"type", CountdownAnimation.Type.SpecialOfferMenu, "timerText", offerTimer);

			// The lucky wheel button slides the same way, in a holder of its own.
			GameObject wheelHolder = Kit.Go("LuckyWheelHolder", go, 0f, -7.5f);
			// This x of -1.3 mirrors the offer button's 1.3.
			GameObject wheel = Button(wheelHolder, "LuckyWheelButton", screenMain, "OnLuckyWheelMenuClicked", -1.3f, 1.35f);
			Sprite(wheel, "LuckyWheelIcon", "lucky_wheel_icon");
			Loc(wheel, "LuckyWheelLabel", "Shop.FreeSpin", 0f, -0.45f, 3f);

			// The night theme trial: a dark veil, a popup and the trial's countdown.
			GameObject tryBg = Sprite(go, "TryNightThemeBG", "black_overlay").gameObject;
			// The trial's veil darkens with alpha 0.6.
			tryBg.GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0.6f);
			GameObject tryPopup = Kit.Go("TryNightThemePopup", go, 0f, 1.5f);
			Sliced(tryPopup, "TryNightThemePopupBg", "dialog_bg", 500f, 200f);
			Loc(tryPopup, "TryNightThemePopupText", "Menu.TryNightTheme");
			GameObject tryTimer = Kit.Go("TryNightThemeTimer", go, 0.45f, 2.1f);
			TextMeshPro tryCountdown = Text(tryTimer, "TryNightThemeCountdown", "05:00", 0f, 0f, 3f);

			// The five sections and the panel of tabs under them.
			GameObject subs = Kit.Go("SubScreens", go);
			SubScreenController controller = subs.AddComponent<SubScreenController>();

			GameObject panelGo = Kit.Go("ControlsPanel", go, 0f, -4.35f);
			ControlsPanel panel = panelGo.AddComponent<ControlsPanel>();
			// Tabs run from x -2.2 to 2.2 in steps of 1.1, in the same left-to-right order as the
			// sections.
			ControlsPanelItem tabEndless = PanelTab(panelGo, "TabEndless", "GameMode.Endless", "icons/endless", -2.2f, panel, "OnEndlessClicked");
			ControlsPanelItem tabBonus = PanelTab(panelGo, "TabBonus", "GameMode.Bonus", "icons/flags", -1.1f, panel, "OnBonusClicked");
			ControlsPanelItem tabArcade = PanelTab(panelGo, "TabArcade", "GameMode.Arcade", "icons/arcade", 0f, panel, "OnArcadeClicked");
			ControlsPanelItem tabPins = PanelTab(panelGo, "TabPins", "Menu.Pins", "icons/pins", 1.1f, panel, "OnPinsClicked");
			ControlsPanelItem tabShop = PanelTab(panelGo, "TabShop", "Menu.Shop", "icons/shop", 2.2f, panel, "OnShopClicked");

			// Each section receives its tab as controlItem.
			SubScreen endless = BuildEndless(subs, tabEndless);
			SubScreen bonus = BuildBonus(subs, tabBonus);
			SubScreen arcade = BuildArcade(subs, tabArcade);
			SubScreen pins = BuildPins(subs, tabPins);
			SubScreen shop = BuildShop(subs, tabShop);

			Kit.Fill(panel,
				"itemEndless", tabEndless, "itemArcade", tabArcade, "itemBonus", tabBonus,
				"itemPins", tabPins, "itemShop", tabShop, "subscrController", controller);
			// swipeBlocker is null if ArcadeBlocker finds no match.
			Kit.Fill(controller,
				"scrArcade", arcade, "scrEndless", endless, "scrBonus", bonus,
				"scrPins", pins, "scrShop", shop, "controlsPanel", panel, "swipeBlocker", ArcadeBlocker(arcade));

			Kit.Fill(screenMain,
				"Type", ScreenManager.ScreenType.Main,
				"manager", screenManager,
				"animationController", anim,
				"subScreens", controller,
				"coinTextValue", coinText,
				"coinIcon", coinIcon,
				"coinOverlay", coinOverlay,
				"darkSwitchBtn", darkSwitch.transform,
				"crazyOfferBtn", offerCountdown,
				"luckyWheelButton", wheel.transform,
				"livesButton", lives,
				"settingsButton", settings.transform,
				"tryNightThemeBG", tryBg,
				"tryNightThemePopup", tryPopup,
				"darkSwitchBtnNight", switchNight,
				"darkSwitchBtnDay", switchDay,
				"tryNightThemeCountDownText", tryCountdown);
		}

		/// <summary>
		/// A lives button as CountdownAnimation reads it: child 0 the count, 1 the heart, 2 the unlimited
		/// sign, 3 the timer; a collider on the button itself.
		/// </summary>
		internal static CountdownAnimation LivesButton(GameObject parent, string prefix, float x, float y, Component target, string method)
		{
			// Children are made in the order count, heart, unlimited, timer, which is how
			// CountdownAnimation reads them as 0 to 3. Nothing may be added to b ahead of them.
			GameObject b = Button(parent, prefix + "LivesButton", target, method, x, y);
			Text(b, prefix + "LivesCount", "15", 0.3f, 0f);
			Sprite(b, prefix + "LivesHeart", "heart", -0.3f, 0f);
			// The unlimited sign starts hidden, so the heart shows.
			Sprite(b, prefix + "LivesUnlimited", "heart_unlimited", -0.3f, 0f).gameObject.SetActive(false);
			TextMeshPro timer = Text(b, prefix + "LivesTimer", string.Empty, 0f, -0.45f, 3f);
			return b.Add<CountdownAnimation>("type", CountdownAnimation.Type.Lives, "timerText", timer);
		}

		private static ControlsPanelItem PanelTab(GameObject panel, string name, string key, string icon, float x, ControlsPanel target, string method)
		{
			GameObject t = Button(panel, name, target, method, x, 0f);
			tk2dClippedSprite bg = Clipped(t, name + "Bg", "tab_bg");
			tk2dSprite ic = Sprite(t, name + "Icon", icon, 0f, 0.1f);
			LocalizedTextPro3D label = Loc(t, name + "Label", key, 0f, -0.35f, 3f);
			tk2dSprite badge = Sprite(t, name + "Badge", "notification", 0.35f, 0.35f);
			// The notification badge starts hidden.
			badge.gameObject.SetActive(false);
			return t.Add<ControlsPanelItem>(
				"text", label.textObject,
				"spriteBg", bg,
				"spriteIcon", ic,
				"clipRegion", 0.25f,
				"yPos", -0.25f,
				"sprNotification", badge);
		}

		/// <summary>A section's play button: its plate (themed), the icon plate and the icon.</summary>
		private static GameObject PlayButton(GameObject section, string prefix, Component target, string method, float y, out tk2dSprite iconBg, out tk2dSprite icon)
		{
			GameObject b = Button(section, prefix + "PlayButton", target, method, 0f, y);
			// The plate is registered in Theme.playBg so the theme can recolour it.
			Theme.playBg.Add(Sprite(b, prefix + "PlayBg", "play_bg"));
			iconBg = Sprite(b, prefix + "PlayIconBg", "play_icon_bg/0");
			icon = Sprite(b, prefix + "PlayIcon", "icons/17");
			Loc(b, prefix + "PlayText", "Menu.Play", 0f, -0.9f);
			return b;
		}

		/// <summary>
		/// A section's window (WindowController): the frame, the closed and opened contents with their
		/// animations, the blocker shown while open and, when wanted, the button that opens and closes it.
		/// </summary>
		private static T Window<T>(GameObject section, string prefix, float closedY, float openedY, bool withButton,
			out GameObject closed, out GameObject opened, out GameObject button) where T : WindowController
		{
			GameObject wgo = Kit.Go(prefix + "Window", section, 0f, 2.2f);
			T window = wgo.AddComponent<T>();
			// The frame starts at the closed height.
			tk2dSlicedSprite frame = Sliced(wgo, prefix + "WindowFrame", "dialog_header/3", 500f, closedY);
			Theme.dialogBg.Add(frame);
			closed = Kit.Go(prefix + "Closed", wgo);
			AnimationController closedAnim = Anim(closed);
			opened = Kit.Go(prefix + "Opened", wgo);
			AnimationController openedAnim = Anim(opened);
			// Each window starts closed, with the opened content and the blocker hidden.
			opened.SetActive(false);
			tk2dSprite blocker = Sprite(wgo, prefix + "Blocker", "blocker");
			blocker.gameObject.SetActive(false);
			// Without a button, button and icon stay null, and goButton and sprButtonIcon are
			// filled with null. Callers passing false must not use button.
			button = null;
			tk2dSprite icon = null;
			if (withButton)
			{
				// Placed at -closedY/100, so a closed height of 250 puts the button at y -2.5.
				button = Button(wgo, prefix + "WindowButton", window, "OnButtonClicked", 0f, -closedY / 100f);
				icon = Sprite(button, prefix + "WindowButtonIcon", "icons/arrow_down");
			}
			Kit.Fill(window,
				"closedWindowSizeY", closedY,
				"openedWindowSizeY", openedY,
				"window", frame,
				"goOpenedState", openedAnim,
				"goClosedState", closedAnim,
				"sprBlocker", blocker,
				"goButton", button,
				"sprButtonIcon", icon,
				"imgIconClosed", "icons/arrow_down",
				"imgIconOpen", "icons/arrow_up");
			return window;
		}

		/// <summary>
		/// A scrolling page (T): its scroll area, which the page hears scroll, and the two masks. Its content
		/// is seen from the page's origin down by visibleLength (to the screen's bottom edge).
		/// </summary>
		private static T Page<T>(GameObject parent, string name, string contentName, float visibleLength, float contentLength, out GameObject content) where T : HorizontalScrollItem
		{
			GameObject p = Kit.Go(name, parent);
			tk2dUIScrollableArea scroll = ScrollArea(p, contentName, visibleLength, contentLength, out content);
			// The masks sit at y 0.2 and -8.6, and both start hidden.
			tk2dSprite maskTop = Sprite(p, name + "MaskTop", "mask_top", 0f, 0.2f);
			tk2dSprite maskBot = Sprite(p, name + "MaskBot", "mask_bottom", 0f, -8.6f);
			maskTop.gameObject.SetActive(false);
			maskBot.gameObject.SetActive(false);
			T page = p.Add<T>("scroll", scroll, "maskTop", maskTop, "maskBot", maskBot);
			// Every scroll of the area calls OnScrollValueChanged on this page.
			scroll.OnScroll += area => page.OnScrollValueChanged();
			return page;
		}

		/// <summary>
		/// A scroll area on the object: a vertical drag that starts on its background (the visible area, from
		/// the object's origin down) moves the content container.
		/// </summary>
		private static tk2dUIScrollableArea ScrollArea(GameObject go, string contentName, float visibleLength, float contentLength, out GameObject content)
		{
			BoxCollider box = go.Add<BoxCollider>();
			// The box is centred half the length down, so it spans from the origin to
			// -visibleLength. For 5.2 the centre is at -2.6 and the box covers 0 to -5.2, 5 wide.
			box.center = new Vector3(0f, -visibleLength / 2f, 0f);
			box.size = new Vector3(5f, visibleLength, 1f);
			tk2dUIItem background = go.Add<tk2dUIItem>();
			content = Kit.Go(contentName, go);
			return go.Add<tk2dUIScrollableArea>(
				"contentContainer", content, "backgroundUIItem", background,
				"visibleAreaLength", visibleLength, "contentLength", contentLength);
		}

		/// <summary>A level tile: background, lock and number, hidden until the page shows it.</summary>
		private static LevelButtonItem LevelTile(GameObject parent, string name, float x, float y)
		{
			GameObject t = Kit.Go(name, parent, x, y);
			tk2dSprite bg = Sprite(t, "Bg", "level_buttons/0");
			tk2dSprite lk = Sprite(t, "Lock", "lock");
			TextMeshPro number = Text(t, "Number", string.Empty, 0f, 0f, 5f);
			// Only the parts are hidden; t itself stays active with its LevelButtonItem and click
			// handler.
			bg.gameObject.SetActive(false);
			lk.gameObject.SetActive(false);
			number.gameObject.SetActive(false);
			LevelButtonItem item = t.Add<LevelButtonItem>("textNumber", number, "sprLock", lk, "sprBg", bg);
			Click(t, item, "OnClicked");
			return item;
		}

		private static TabItem WindowTab(GameObject parent, string name, string key, string icon, float x, TabController target)
		{
			GameObject t = Button(parent, name, target, "OnTabPressed", x, 0f);
			tk2dSprite ic = Sprite(t, name + "Icon", icon);
			Theme.dialogSprites.Add(Sprite(t, name + "Bg", "tab_bg"));
			LocalizedTextPro3D label = Loc(t, name + "Label", key, 0f, -0.4f, 3f);
			// A closed tab sits at y -0.15 with its icon at scale 0.7. An open tab sits at y 0
			// with its icon at scale 1.
			return t.Add<TabItem>(
				"closedPositionY", -0.15f, "openedPositionY", 0f,
				"openIconScale", 1f, "closedIconScale", 0.7f,
				"sprIcon", ic, "text", label);
		}

		private static HorizontalScrollController Pages(GameObject parent, string name, params HorizontalScrollItem[] items)
		{
			// Inactive pages wait at x 6, turned -10 about z; the active page sits at the origin.
			return Kit.Fill(parent.AddComponent<HorizontalScrollController>(),
				"items", items,
				"inactivePosition", new Vector3(6f, 0f, 0f),
				"activePosition", Vector3.zero,
				"rotation", new Vector3(0f, 0f, -10f));
		}

		// ---- Arcade: the episode wheel and the level grid ----

		private static SubScreen BuildArcade(GameObject subs, ControlsPanelItem tab)
		{
			GameObject sec = Kit.Go("Arcade", subs);
			SubScreenArcade ss = sec.AddComponent<SubScreenArcade>();
			GameObject closed, opened, button;
			ArcadeWindow window = Window<ArcadeWindow>(sec, "Arcade", 250f, 600f, true, out closed, out opened, out button);

			LocalizedTextPro3D stage = Loc(closed, "ArcadeStageText", string.Empty, 0f, -0.5f);
			TextMeshPro progress = Text(closed, "ArcadeProgressText", string.Empty, 0f, -1.3f);

			GameObject wheelGo = Kit.Go("WheelPanel", opened, 0f, -0.6f);
			WheelPanel wheel = wheelGo.AddComponent<WheelPanel>();
			// The wheel follows a drag: a touch going down on it, and its release.
			Kit.Fill(Click(wheelGo, wheel, string.Empty), "SendMessageOnDownMethodName", "OnClick", "SendMessageOnReleaseMethodName", "OnRelease");
			// The BoxCollider is fetched, not added, so it must already be on wheelGo once Click
			// returns. It is resized to 5 by 2.4 and centred 0.9 up, over the wheel items at 1.2.
			BoxCollider wheelBox = wheelGo.GetComponent<BoxCollider>();
			wheelBox.center = new Vector3(0f, 0.9f, 0f);
			wheelBox.size = new Vector3(5f, 2.4f, 1f);
			// All seven wheel items start at the same place.
			WheelItem[] items = new WheelItem[7];
			for (int i = 0; i < items.Length; i++)
			{
				GameObject wi = Kit.Go("WheelItem" + i, wheelGo);
				Sprite(wi, "Bg", "wheel_item", 0f, 1.2f);
				TextMeshPro n = Text(wi, "Number", string.Empty, 0f, 1.2f);
				items[i] = wi.Add<WheelItem>("textStageNumber", n);
			}

			GameObject levels = Kit.Go("ArcadeLevels", opened, 0f, -2f);
			HorizontalLevelItem pageA = LevelPage(levels, "LevelPageA");
			HorizontalLevelItem pageB = LevelPage(levels, "LevelPageB");
			HorizontalScrollController content = Pages(levels, "ArcadeLevels", pageA, pageB);
			Kit.Fill(wheel, "items", items, "contentController", content);
			Kit.Fill(window, "wheel", wheel, "textStage", stage, "textProgress", progress);

			tk2dSprite iconBg, icon;
			PlayButton(sec, "Arcade", ss, "OnPlayClicked", -2.3f, out iconBg, out icon);
			Kit.Fill(ss, "window", window, "controlItem", tab);
			return ss;
		}

		/// <summary>
		/// The sections' swipe blocker is the arcade window's blocker, up while that window is open: a drag
		/// on the episode wheel turns the wheel and leaves the sections where they are.
		/// </summary>
		private static GameObject ArcadeBlocker(SubScreen arcade)
		{
			// The first transform named "ArcadeBlocker" wins. Window names the blocker prefix +
			// "Blocker", so the arcade window's "Arcade" prefix must stay.
			foreach (Transform t in Kit.Walk(arcade.transform))
			{
				if (t.name == "ArcadeBlocker")
				{
					return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>One episode page: 60 tiles in rows of five (12 rows, 8.7 long).</summary>
		private static HorizontalLevelItem LevelPage(GameObject parent, string name)
		{
			GameObject content;
			// The visible area is 5.2 long and the content 8.7 long, enough for the last row at
			// -8.3.
			HorizontalLevelItem page = Page<HorizontalLevelItem>(parent, name, name + "Content", 5.2f, 8.7f, out content);
			LevelButtonItem[] tiles = new LevelButtonItem[60];
			for (int i = 0; i < tiles.Length; i++)
			{
				// x = -1.6 + column * 0.8 and y = -0.6 - row * 0.7. Level 7 (i 6) sits at x -0.8,
				// y -1.3; Level 60 sits at x 1.6, y -8.3.
				tiles[i] = LevelTile(content, "Level" + (i + 1), -1.6f + (i % 5) * 0.8f, -0.6f - (i / 5) * 0.7f);
			}
			return Kit.Fill(page, "levels", tiles);
		}

		// ---- Bonus: the flag levels ----

		private static SubScreen BuildBonus(GameObject subs, ControlsPanelItem tab)
		{
			GameObject sec = Kit.Go("Bonus", subs);
			SubScreenBonus ss = sec.AddComponent<SubScreenBonus>();
			GameObject closed, opened, button;
			BonusWindow window = Window<BonusWindow>(sec, "Bonus", 250f, 600f, true, out closed, out opened, out button);

			LocalizedTextPro3D label = Loc(closed, "BonusFlagName", string.Empty, 0f, -0.5f);
			TextMeshPro progress = Text(closed, "BonusProgress", string.Empty, 0f, -1.3f);

			GameObject tabsGo = Kit.Go("BonusTabs", opened, 0f, -0.5f);
			TabController tabs = tabsGo.AddComponent<TabController>();
			TabItem flagsTab = WindowTab(tabsGo, "FlagsTab", "Menu.Flags", "icons/flags", -1f, tabs);
			TabItem rankingTab = WindowTab(tabsGo, "RankingTab", "Menu.Ranking", "icons/ranking", 1f, tabs);

			GameObject pagesGo = Kit.Go("BonusPages", opened, 0f, -1.2f);
			HorizontalBonusLevelItem flags = FlagsPage(pagesGo);
			GameObject rankingContent;
			HorizontalRankingItem ranking = Page<HorizontalRankingItem>(pagesGo, "RankingPage", "RankingPageContent", 6f, 0f, out rankingContent);
			Loc(rankingContent, "RankingText", "Menu.RankingSoon", 0f, -2f);
			HorizontalScrollController content = Pages(pagesGo, "BonusPages", flags, ranking);
			Kit.Fill(tabs, "content", content, "tabs", new[] { flagsTab, rankingTab });
			Kit.Fill(window, "tabs", tabs, "textLabel", label, "textProgress", progress);

			tk2dSprite iconBg, icon;
			PlayButton(sec, "Bonus", ss, "OnPlayPressed", -2.3f, out iconBg, out icon);
			Kit.Fill(ss, "window", window, "controlItem", tab, "sprPlayBg", iconBg);
			return ss;
		}

		/// <summary>The flags page: 70 flag tiles (placed by the page) and one unlock hint per border.</summary>
		private static HorizontalBonusLevelItem FlagsPage(GameObject parent)
		{
			GameObject content;
			HorizontalBonusLevelItem page = Page<HorizontalBonusLevelItem>(parent, "FlagsPage", "FlagsPageContent", 6f, 0f, out content);
			LevelButtonItem[] tiles = new LevelButtonItem[70];
			for (int i = 0; i < tiles.Length; i++)
			{
				// The 70 tiles make 14 rows spaced 1.4 apart.
				tiles[i] = LevelTile(content, "Flag" + (i + 1), -1.6f + (i % 5) * 0.8f, -1.4f - (i / 5) * 1.4f);
			}
			// There is one unlock hint per entry of borders, and each starts hidden.
			LocalizedTextPro3D[] texts = new LocalizedTextPro3D[HorizontalBonusLevelItem.borders.Length];
			for (int i = 0; i < texts.Length; i++)
			{
				texts[i] = Loc(content, "FlagsUnlockText" + i, string.Empty, 0f, 0f, 3f);
				texts[i].gameObject.SetActive(false);
			}
			return Kit.Fill(page, "levels", tiles, "texts", texts);
		}

		// ---- Endless: locked until level 16; achievements and leaderboard pages ----

		private static SubScreen BuildEndless(GameObject subs, ControlsPanelItem tab)
		{
			GameObject sec = Kit.Go("Endless", subs);
			SubScreenEndless ss = sec.AddComponent<SubScreenEndless>();
			GameObject closed, opened, button;
			EndlessWindow window = Window<EndlessWindow>(sec, "Endless", 250f, 600f, true, out closed, out opened, out button);
			// button is not null here, because the window was built with a button.
			tk2dSprite buttonBg = Sprite(button, "EndlessWindowButtonBg", "play_icon_bg/2");

			TextMeshPro big = Text(closed, "EndlessBigText", string.Empty, 0f, -0.6f, 6f);
			LocalizedTextPro3D small = Loc(closed, "EndlessSmallText", string.Empty, 0f, -1.4f);
			LocalizedTextPro3D unlocked = Loc(closed, "EndlessUnlockedText", "Game.Unlocked", 0f, -1f, 6f);
			// The "unlocked" text starts hidden.
			unlocked.gameObject.SetActive(false);

			TextMeshPro score = Text(opened, "EndlessTopScore", string.Empty, 0f, -0.3f);
			GameObject tabsGo = Kit.Go("EndlessTabs", opened, 0f, -0.9f);
			TabController tabs = tabsGo.AddComponent<TabController>();
			TabItem achievementsTab = WindowTab(tabsGo, "AchievementsTab", "Menu.Achievements", "icons/star", -1f, tabs);
			TabItem leaderboardTab = WindowTab(tabsGo, "LeaderboardTab", "Menu.Leaderboard", "icons/leaderboard", 1f, tabs);

			GameObject pagesGo = Kit.Go("EndlessPages", opened, 0f, -1.6f);
			HorizontalAchievementsItem achievements = AchievementsPage(pagesGo);
			GameObject boardGo;
			HorizontalLeaderboardItem board = Page<HorizontalLeaderboardItem>(pagesGo, "LeaderboardPage", "LeaderboardPageContent", 6f, 0f, out boardGo);
			GameObject signIn = Kit.Go("SignInButton", boardGo, 0f, -1.5f);
			Theme.buttonConnect = Sprite(signIn, "SignInBg", "buton_conect");
			Loc(signIn, "SignInText", "Menu.SignIn");
			GameObject loggedIn = Kit.Go("LoggedIn", boardGo, 0f, -1.5f);
			// The sign-in button shows first, and the logged-in part starts hidden.
			loggedIn.SetActive(false);
			tk2dSprite loginIcon = Sprite(boardGo, "LoginIcon", "icons/leaderboard", 0f, -0.6f);
			Kit.Fill(board,
				"btnSignIn", signIn, "goLoggedIn", loggedIn, "sprLoginIcon", loginIcon, "window", window);
			Click(signIn, board, "OnSignInClicked");

			HorizontalScrollController content = Pages(pagesGo, "EndlessPages", achievements, board);
			Kit.Fill(tabs, "content", content, "tabs", new[] { achievementsTab, leaderboardTab });
			Kit.Fill(window,
				"textScore", score, "tabs", tabs, "sprButtonBg", buttonBg,
				"textBig", big, "textUnlockedAnim", unlocked.textObject, "textSmall", small);

			tk2dSprite iconBg, icon;
			PlayButton(sec, "Endless", ss, "OnPlayPressed", -2.3f, out iconBg, out icon);
			Kit.Fill(ss, "window", window, "controlItem", tab, "sprPlayBg", iconBg, "sprPlayIcon", icon);
			return ss;
		}

		/// <summary>The achievements page: one row per achievement, its star lit when earned.</summary>
		private static HorizontalAchievementsItem AchievementsPage(GameObject parent)
		{
			System.Array types = System.Enum.GetValues(typeof(Achievement));
			GameObject p;
			// The content length is 1.3 + (n - 1) * 1.1. With 10 achievements the last row is at
			// -10.7 and the content is 11.2 long.
			HorizontalAchievementsItem page = Page<HorizontalAchievementsItem>(parent, "AchievementsPage", "AchievementsPageContent", 5.6f, 1.3f + (types.Length - 1) * 1.1f, out p);
			AchievementUIItem[] items = new AchievementUIItem[types.Length];
			for (int i = 0; i < items.Length; i++)
			{
				object type = types.GetValue(i);
				// Row names and text keys come from the enum member names. Renaming a member needs
				// new "Achievement.<name>" and "Achievement.<name>.Desc" keys.
				GameObject row = Kit.Go("Achievement" + type, p, 0f, -0.8f - i * 1.1f);
				tk2dSprite star = Sprite(row, "Star", "stars/0", -1.8f, 0f);
				LocalizedTextPro3D title = Loc(row, "Title", "Achievement." + type, 0.3f, 0.2f);
				LocalizedTextPro3D desc = Loc(row, "Desc", "Achievement." + type + ".Desc", 0.3f, -0.25f, 3f);
				items[i] = row.Add<AchievementUIItem>("type", type, "icon", star, "textTitle", title, "textDesc", desc);
			}
			return Kit.Fill(page, "items", items);
		}

		// ---- Pins: 20 pins for coins, 25 special pins earned by tasks ----

		internal static PinItem[] PinItems;

		private static SubScreen BuildPins(GameObject subs, ControlsPanelItem tab)
		{
			GameObject sec = Kit.Go("Pins", subs);
			SubScreenPins ss = sec.AddComponent<SubScreenPins>();
			subScreenPins = ss;
			GameObject closed, opened, button;
			// The pins window has no button, so button stays null.
			PinsWindow window = Window<PinsWindow>(sec, "Pins", 250f, 950f, false, out closed, out opened, out button);
			Loc(closed, "PinsTitle", "Menu.Pins", 0f, -0.5f);

			// Nine rows of pins (8.3 long), seen from the page's top to the screen's bottom edge.
			GameObject grid;
			HorizontalPinItem page = Page<HorizontalPinItem>(opened, "PinsPage", "PinsGrid", 7f, 8.3f, out grid);
			// The page is lowered 0.2 inside the opened content.
			page.transform.localPosition = new Vector3(0f, -0.2f, 0f);
			// PinItems is static and is replaced on every BuildPins.
			PinItems = new PinItem[45];
			for (int i = 0; i < PinItems.Length; i++)
			{
				// Ids 0 to 19 become Pin0 to Pin19, and ids 20 to 44 become SpecialPin0 to
				// SpecialPin24. The id also picks the sprite "pins/" + id.
				string name = i < 20 ? "Pin" + i : "SpecialPin" + (i - 20);
				// Nine rows are spaced 0.9 apart: id 44 lands at y -7.8, inside the 8.3 of
				// content.
				PinItems[i] = Pin(grid, name, i, -1.6f + (i % 5) * 0.8f, -0.6f - (i / 5) * 0.9f);
			}
			Kit.Fill(page, "pins", PinItems);
			Kit.Fill(window, "horizontalPinItem", page, "scrollContent", grid);

			// The panel under the grid: the selected pin, or the price of a locked pin, or a special
			// pin's task and progress.
			GameObject panel = Kit.Go("PinPanel", sec, 0f, -3.2f);
			GameObject selectedGo = Kit.Go("PinSelectedPanel", panel);
			Loc(selectedGo, "PinSelectedText", "Pin.Selected", 0f, 0.3f, 3f);
			tk2dSprite selected = Sprite(selectedGo, "SelectedPin", "pins/0", CircleData, 0f, -0.3f);
			GameObject buyGo = Kit.Go("PinBuyPanel", panel);
			tk2dSlicedSprite buyBg = Sliced(buyGo, "PinBuyButton", "buton_google_off", 300f, 80f);
			Click(buyBg.gameObject, ss, "BuyPin");
			Loc(buyGo, "PinBuyText", "Pin.Buy", -0.5f, 0f, 3f);
			TextMeshPro price = Text(buyGo, "PinPrice", "0", 0.4f, 0f);
			tk2dSprite coin = Sprite(buyGo, "PinCoin", "coin", 0.9f, 0f);
			GameObject unlockGo = Kit.Go("PinUnlockPanel", panel);
			TextMeshPro task = Text(unlockGo, "PinTask", string.Empty, 0f, 0.25f, 3f);
			TextMeshPro taskProgress = Text(unlockGo, "PinProgress", string.Empty, 0f, -0.3f, 3f);
			ParticleAttractor particles = Coins(sec, "PinCoins");

			Kit.Fill(ss,
				"window", window, "controlItem", tab,
				"selectedPin", selected, "selectedPinGO", selectedGo, "buyPinGO", buyGo, "unlockPinGO", unlockGo,
				"textPrice", price, "coinSpriteTransform", coin.transform, "buttonBg", buyBg,
				"taskText", task, "progressText", taskProgress, "winCoinParticles", particles,
				"pinItems", PinItems,
				"dots", new GameDot[0]);
			return ss;
		}

		/// <summary>A pin: its sprite (in the in-game collection), the lock over it and the selection frame.</summary>
		private static PinItem Pin(GameObject parent, string name, int id, float x, float y)
		{
			GameObject p = Kit.Go(name, parent, x, y);
			// Ids below 20 take the regular background and lock; the rest take the special ones.
			Sprite(p, "Bg", id < 20 ? "pin_bg" : "pin_bg_special");
			tk2dSprite sprite = Sprite(p, "PinSprite", "pins/" + id, CircleData);
			MeshRenderer spriteMesh = sprite.gameObject.Add<MeshRenderer>();
			tk2dSprite lk = Sprite(p, "Lock", id < 20 ? "lock" : "lock_special");
			MeshRenderer lockMesh = lk.gameObject.Add<MeshRenderer>();
			GameObject frame = Sprite(p, "Selected", "pin_selected").gameObject;
			frame.SetActive(false);
			PinItem item = p.Add<PinItem>("pinSprite", sprite, "itemLockMesh", lockMesh, "pinSpriteMesh", spriteMesh, "selectedFrame", frame);
			Click(p, item, "OnPinClicked");
			return item;
		}

		/// <summary>A ParticleAttractor with its coins (inactive while idle).</summary>
		internal static ParticleAttractor Coins(GameObject parent, string name)
		{
			GameObject go = Kit.Go(name, parent);
			Transform[] coins = new Transform[6];
			for (int i = 0; i < coins.Length; i++)
			{
				coins[i] = Sprite(go, "Coin" + i, "coin").transform;
				// All six coins start hidden.
				coins[i].gameObject.SetActive(false);
			}
			return go.Add<ParticleAttractor>("particles", coins);
		}

		// ---- Shop: coin packs, remove ads, night theme, the lucky wheel panel and the special offer ----

		private static SubScreen BuildShop(GameObject subs, ControlsPanelItem tab)
		{
			GameObject sec = Kit.Go("Shop", subs);
			SubScreenShop ss = sec.AddComponent<SubScreenShop>();
			GameObject closed, opened, button;
			ShopWindow window = Window<ShopWindow>(sec, "Shop", 250f, 950f, false, out closed, out opened, out button);
			Loc(closed, "ShopTitle", "Menu.Shop", 0f, -0.5f);

			// The items scroll in their page, seen from its top to the screen's bottom edge.
			GameObject content;
			// The shop uses a bare scroll area rather than Page, so it has no masks and no scroll
			// listener. Its visible area is 6.7 long and its content 7.2 long.
			ScrollArea(Kit.Go("ShopPage", opened, 0f, -0.5f), "ShopContent", 6.7f, 7.2f, out content);

			// The special panel: one of free spin, next spin countdown, special offer, no internet.
			GameObject spins = Button(content, "ShopSpins", ss, "OnLuckySpinClicked", 0f, -0.6f);
			Sprite(spins, "ShopSpinsIcon", "lucky_wheel_icon", -1.5f, 0f);
			Loc(spins, "ShopSpinsText", "Shop.FreeSpin", 0.3f, 0f);
			GameObject noSpins = Kit.Go("ShopNoSpins", content, 0f, -0.6f);
			Loc(noSpins, "ShopNoSpinsText", "Shop.NextSpin", 0f, 0.2f, 3f);
			TextMeshPro spinTimer = Text(noSpins, "ShopNextSpinTimer", string.Empty, 0f, -0.25f);
			noSpins.Add<CountdownAnimation>("type", CountdownAnimation.Type.LuckyWheel, "timerText", spinTimer);
			noSpins.SetActive(false);
			GameObject special = Button(content, "ShopSpecialOffer", ss, "OnSpecialOfferClicked", 0f, -0.6f);
			Text(special, "OfferCoins", "-13 000", -1.2f, 0.3f, 3f);
			Text(special, "OfferNoAds", string.Empty, -1.2f, 0f, 3f);
			Text(special, "OfferNight", string.Empty, -1.2f, -0.3f, 3f);
			TextMeshPro oldPrice = Text(special, "OfferOldPrice", string.Empty, 1.2f, 0.2f, 3f);
			TextMeshPro newPrice = Text(special, "OfferPrice", string.Empty, 1.2f, -0.2f);
			TextMeshPro offerTimer = Text(special, "OfferTimer", string.Empty, 0f, -0.6f, 3f);
			special.Add<CountdownAnimation>("type", CountdownAnimation.Type.SpecialOfferShop, "timerText", offerTimer);
			special.SetActive(false);
			GameObject noInternet = Kit.Go("ShopNoInternet", content, 0f, -0.6f);
			Loc(noInternet, "ShopNoInternetText", "Shop.NoInternet");
			noInternet.SetActive(false);

			// The items.
			GameObject free = Button(content, "FreeCoinsItem", ss, "OnItem0Clicked", 0f, -1.7f);
			Sliced(free, "FreeCoinsBg", "shop_item", 500f, 100f);
			Loc(free, "FreeCoinsText", "Shop.FreeCoins", -0.8f, 0f);
			TextMeshPro freeValue = Text(free, "FreeCoinsValue", "+150", 1.4f, 0f);

			GameObject noAds = Button(content, "RemoveAdsItem", ss, "OnItem1Clicked", 0f, -2.7f);
			tk2dSlicedSprite noAdsBg = Sliced(noAds, "RemoveAdsBg", "shop_item", 500f, 100f);
			tk2dSprite noAdsIcon = Sprite(noAds, "RemoveAdsIcon", "no_ads", -1.8f, 0f);
			TextMeshPro noAdsText = Loc(noAds, "RemoveAdsText", "Button.RemoveAds", -0.4f, 0f).textObject;
			TextMeshPro noAdsPrice = Text(noAds, "RemoveAdsPrice", string.Empty, 1.4f, 0f);

			TextMeshPro coins1 = CoinPack(content, "Coins1Item", ss, "OnItem2Clicked", "1 500", -3.7f);
			TextMeshPro coins2 = CoinPack(content, "Coins2Item", ss, "OnItem3Clicked", "8 500", -4.7f);
			TextMeshPro coins3 = CoinPack(content, "Coins3Item", ss, "OnItem4Clicked", "25 000", -5.7f);

			GameObject night = Button(content, "NightThemeItem", ss, "OnDarkThemeClicked", 0f, -6.7f);
			tk2dSlicedSprite nightBg = Sliced(night, "NightThemeBg", "shop_item", 500f, 100f);
			TextMeshPro nightText = Loc(night, "NightThemeText", "Menu.NightTheme", -0.4f, 0f).textObject;
			TextMeshPro nightPrice = Text(night, "NightThemePrice", string.Empty, 1.4f, 0f);

			ParticleAttractor particles = Coins(sec, "ShopCoins");
			Kit.Fill(window,
				"shopContent", content,
				"contentShopSpins", spins,
				"contentShopNoSpins", noSpins,
				"contentSpecialOffer", special,
				"contentNoInternet", noInternet,
				"coins1price", coins1, "coins2price", coins2, "coins3price", coins3,
				"nightThemePrice", nightPrice,
				"noAdsPrice", noAdsPrice,
				"crazyOfferPrice", oldPrice,
				"crazyOfferNewPrice", newPrice,
				"watchForCoinsValue", freeValue,
				"winCoinParticles", particles,
				"removeAdsSprite", noAdsBg,
				"removeAdsNoAdsIcon", noAdsIcon,
				"removeAdsText", noAdsText,
				"removeAdsPrice", noAdsPrice,
				"buyNightThemeSprite", nightBg,
				"buyNightThemeText", nightText,
				"buyNightThemePrice", nightPrice);
			Kit.Fill(ss, "window", window, "controlItem", tab);
			return ss;
		}

		/// <summary>A coin pack item: the amount and the price the store gives.</summary>
		private static TextMeshPro CoinPack(GameObject content, string name, SubScreenShop shop, string method, string amount, float y)
		{
			GameObject item = Button(content, name, shop, method, 0f, y);
			Sliced(item, name + "Bg", "shop_item", 500f, 100f);
			Sprite(item, name + "Icon", "coins_pack", -1.8f, 0f);
			Text(item, name + "Amount", amount, -0.4f, 0f);
			// The price text starts empty and is returned so the shop window can fill it.
			return Text(item, name + "Price", string.Empty, 1.4f, 0f);
		}
	}
}
