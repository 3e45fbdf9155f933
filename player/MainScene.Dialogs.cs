// DialogController ("Dialogs") with its nine dialogs, each a BaseDialog with a frame (background, top,
// title), a fade in and out (its AnimationController) and its buttons; and the achievement popup.
// The dialogs are built switched off: DialogController.Awake switches each on (so it wakes) and hands
// it OnStart, which hides it until its first Show.
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;

namespace Player
{
	public static partial class MainScene
	{
		/// <summary>
		/// Builds the dialog root, the shared tap veil and the nine dialogs, then hands each dialog
		/// to DialogController by field name.
		/// </summary>
		private static void BuildDialogs()
		{
			// The dialog root sits at z -5, and the achievement popup is built at z -6.
			GameObject root = Kit.Go("Dialogs", (Component)null, 0f, 0f, -5f);
			dialogController = root.AddComponent<DialogController>();
			// A tap beside the dialog closes it with the background result (not the rate dialog or the wheel).
			tk2dSprite veil = Sprite(root, "DialogBackground", "black_overlay");
			// With alpha 0 the veil starts fully see-through, but it still takes taps.
			veil.color = new Color(0f, 0f, 0f, 0f);
			Click(veil.gameObject, dialogController, "OnBackgroundClicked");

			// Kit.Fill pairs a field name with a value. Each name must match a DialogController
			// field exactly, or that dialog is never handed over.
			Kit.Fill(dialogController,
				"dialogPause", PauseDialog(root),
				"dialogTutorial", TutorialDialog(root),
				"dialogRate", RateDialog(root),
				"dialogSettings", SettingsDialog(root),
				"dialogTwoButton", TwoButtonDialog(root),
				"dialogPlayerInfo", PlayerInfoDialog(root),
				"dialogLuckyWheel", LuckyWheelDialog(root),
				"dialogRevive", ReviveDialog(root),
				"dialogBuyLives", BuyLivesDialog(root));
		}

		/// <summary>A dialog object (switched off) with its frame, title and fade; T is its BaseDialog.</summary>
		private static T Dialog<T>(GameObject root, string name, string titleKey, float height, out GameObject go, out LocalizedTextPro3D title) where T : BaseDialog
		{
			// The object stays active while its frame and fade are attached. It is switched off
			// only as the last step, and DialogController switches it back on.
			go = Kit.Go(name, root);
			T dialog = go.AddComponent<T>();
			tk2dSlicedSprite bg = Sliced(go, name + "Bg", "dialog_bg", 520f, height);
			// The top sits at height/200 and the title 0.45 below it. For height 500 that gives y
			// 2.5 for the top and y 2.05 for the title.
			tk2dSprite top = Sprite(go, name + "Top", "dialog_top", 0f, height / 200f);
			// The tutorial and two-button dialogs pass a null titleKey, which becomes an empty
			// key. Their title text is handed over separately as textTitle.
			title = Loc(go, name + "Title", titleKey ?? string.Empty, 0f, height / 200f - 0.45f, 5f);
			Theme.Frame(top, bg, title.textObject);
			// The fade runs on the background sprite with 0.2.
			Kit.Fill(dialog, "animationController", Anim(go, Fade(bg, 0.2f)));
			go.SetActive(false);
			return dialog;
		}

		private static TextMeshPro Label(GameObject parent, string name, string key, float x, float y, float size = 4f)
		{
			// Adding the text to Theme.dialogTexts is what lets the theme reach it. Texts made
			// with Loc directly have to be added by hand, as the message texts below are.
			TextMeshPro t = Loc(parent, name, key, x, y, size).textObject;
			Theme.dialogTexts.Add(t);
			return t;
		}

		private static BaseDialog PauseDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			PauseDialog d = Dialog<PauseDialog>(root, "DialogPause", "Menu.Pause", 400f, out go, out title);
			GameObject cont = Button(go, "PauseContinueButton", d, "OnContinueClicked", 0f, 0.2f);
			Sprite(cont, "PauseContinueIcon", "play_icon_bg/0");
			Label(cont, "PauseContinueText", "Menu.Continue", 0f, -0.6f);
			GameObject menu = Button(go, "PauseMenuButton", d, "OnMenuClicked", 0f, -1.2f);
			Sprite(menu, "PauseMenuIcon", "icons/menu");
			Label(menu, "PauseMenuText", "Menu.Menu", 0f, -0.5f);
			return d;
		}

		/// <summary>The one-button text dialog: messages (ShowText) and tutorial hints.</summary>
		private static BaseDialog TutorialDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			TutorialDialog d = Dialog<TutorialDialog>(root, "DialogTutorial", null, 500f, out go, out title);
			// The message starts with an empty key; its text arrives later through textMessage.
			LocalizedTextPro3D message = Loc(go, "DialogTutorialMessage", string.Empty, 0f, 0f);
			Theme.dialogTexts.Add(message.textObject);
			GameObject ok = Button(go, "DialogTutorialOkButton", d, "OnButtonPressed", 0f, -1.8f);
			Sliced(ok, "DialogTutorialOkBg", "buton_google_off", 300f, 80f);
			Label(ok, "DialogTutorialOkText", "Button.Ok", 0f, 0f);
			return Kit.Fill(d, "textMessage", message, "textTitle", title);
		}

		private static BaseDialog RateDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			RateDialog d = Dialog<RateDialog>(root, "DialogRate", "Dialog.Rate.Title", 500f, out go, out title);
			Label(go, "DialogRateMessage", "Dialog.Rate.Message", 0f, 0.7f, 3.5f);
			tk2dSprite[] stars = new tk2dSprite[5];
			for (int i = 0; i < stars.Length; i++)
			{
				// Star i+1 is named RateStar{i+1} and calls OnStar{i+1}Pressed. Its x runs from
				// -1.6 to 1.6 in steps of 0.8, and sprStars[i] holds star i+1.
				GameObject star = Button(go, "RateStar" + (i + 1), d, "OnStar" + (i + 1) + "Pressed", -1.6f + i * 0.8f, -0.2f);
				stars[i] = star.Add<tk2dSprite>();
				stars[i].SetSprite(MenuData, "stars/0");
			}
			GameObject ok = Button(go, "RateOkButton", d, "OnOkPressed", 0.9f, -1.6f);
			Sliced(ok, "RateOkBg", "buton_google_off", 220f, 80f);
			Label(ok, "RateOkText", "Button.Ok", 0f, 0f);
			GameObject no = Button(go, "RateBackButton", d, "OnBackPressed", -0.9f, -1.6f);
			Sliced(no, "RateBackBg", "buton_google_off", 220f, 80f);
			Label(no, "RateBackText", "Button.NotNow", 0f, 0f);
			return Kit.Fill(d, "sprStars", stars);
		}

		private static BaseDialog SettingsDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			SettingsDialog d = Dialog<SettingsDialog>(root, "DialogSettings", "Menu.Settings", 800f, out go, out title);

			GameObject sounds = Button(go, "SettingsSoundsButton", d, "OnSoundClicked", -1.2f, 2f);
			Sprite(sounds, "SettingsSoundsIcon", "icons/sounds");
			tk2dSprite soundsOff = Sprite(sounds, "SettingsSoundsOff", "icons/off");
			Label(sounds, "SettingsSoundsText", "Menu.Sounds", 0f, -0.5f, 3f);

			GameObject music = Button(go, "SettingsMusicButton", d, "OnMusicClicked", 0f, 2f);
			Sprite(music, "SettingsMusicIcon", "icons/music");
			tk2dSprite musicOff = Sprite(music, "SettingsMusicOff", "icons/off");
			Label(music, "SettingsMusicText", "Menu.Music", 0f, -0.5f, 3f);

			GameObject notifications = Button(go, "SettingsNotificationsButton", d, "OnNotificationsClicked", 1.2f, 2f);
			Sprite(notifications, "SettingsNotificationsIcon", "icons/notifications");
			tk2dSprite notificationsOff = Sprite(notifications, "SettingsNotificationsOff", "icons/off");
			Label(notifications, "SettingsNotificationsText", "Menu.Notifications", 0f, -0.5f, 3f);

			GameObject language = Kit.Go("SettingsLanguage", go, 0f, 0.7f);
			Label(language, "SettingsLanguageText", "Menu.Language", 0f, 0.5f, 3f);
			// The flag starts on language/en.
			tk2dSprite flag = Sprite(language, "SettingsLanguageFlag", "language/en");
			Sprite(Button(language, "LanguageLeftButton", d, "OnLanguageLeftClicked", -1.2f, 0f), "LanguageLeftIcon", "icons/arrow_left");
			Sprite(Button(language, "LanguageRightButton", d, "OnLanguageRightClicked", 1.2f, 0f), "LanguageRightIcon", "icons/arrow_right");

			GameObject instructions = Button(go, "InstructionsButton", d, "OnInstructionsClicked", 0f, -0.5f);
			Sliced(instructions, "InstructionsBg", "buton_google_off", 400f, 80f);
			Label(instructions, "InstructionsText", "Menu.Instructions", 0f, 0f);

			GameObject about = Button(go, "AboutButton", d, "OnAboutClicked", 0f, -1.4f);
			Sliced(about, "AboutBg", "buton_google_off", 400f, 80f);
			Label(about, "AboutText", "Menu.About", 0f, 0f);

			GameObject social = Button(go, "SettingsSignInButton", d, "OnSignInClicked", 0f, -2.3f);
			tk2dSprite socialBase = Sprite(social, "SettingsSignInBg", "buton_google_off");
			tk2dSprite socialOff = Sprite(social, "SettingsSignInOff", "icons/off");
			// The sign-in "off" mark starts hidden, so only the plate and text show.
			socialOff.gameObject.SetActive(false);
			LocalizedTextPro3D login = Loc(social, "SettingsSignInText", "Menu.SignIn", 0f, 0f, 3f);

			// At 2.2, 3.6 the close button sits just under the top of an 800-high frame, which is
			// at y 4.
			GameObject close = Button(go, "SettingsCloseButton", d, "OnXPressed", 2.2f, 3.6f);
			Sprite(close, "SettingsCloseIcon", "icons/close");

			return Kit.Fill(d,
				"imgOffSounds", soundsOff,
				"imgOffMusic", musicOff,
				"imgLanguage", flag,
				"imgOffSocial", socialOff,
				"imgSocialBase", socialBase,
				"imgOffNotifications", notificationsOff,
				"textLogin", login);
		}

		private static BaseDialog TwoButtonDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			TwoButtonDialog d = Dialog<TwoButtonDialog>(root, "DialogTwoButton", null, 500f, out go, out title);
			LocalizedTextPro3D message = Loc(go, "DialogTwoButtonMessage", string.Empty, 0f, 0f);
			Theme.dialogTexts.Add(message.textObject);
			GameObject yes = Button(go, "TwoButtonYes", d, "OnPositiveClick", 0.9f, -1.8f);
			Sliced(yes, "TwoButtonYesBg", "buton_google_off", 220f, 80f);
			Label(yes, "TwoButtonYesText", "Button.Yes", 0f, 0f);
			GameObject no = Button(go, "TwoButtonNo", d, "OnNegativeClick", -0.9f, -1.8f);
			Sliced(no, "TwoButtonNoBg", "buton_google_off", 220f, 80f);
			Label(no, "TwoButtonNoText", "Button.No", 0f, 0f);
			return Kit.Fill(d, "textMessage", message, "textTitle", title);
		}

		private static BaseDialog PlayerInfoDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			PlayerInfoDialog d = Dialog<PlayerInfoDialog>(root, "DialogPlayerInfo", "Dialog.PlayerInfo.Title", 600f, out go, out title);
			tk2dSprite avatar = Sprite(go, "PlayerAvatar", "avatars/0", 0f, 1f);
			Sprite(Button(go, "AvatarLeftButton", d, "OnLeftArrowPressed", -1.4f, 1f), "AvatarLeftIcon", "icons/arrow_left");
			Sprite(Button(go, "AvatarRightButton", d, "OnRightArrowPressed", 1.4f, 1f), "AvatarRightIcon", "icons/arrow_right");

			GameObject input = Kit.Go("PlayerNameInput", go, 0f, -0.3f);
			tk2dSlicedSprite valid = Sliced(input, "PlayerNameValid", "input_valid", 400f, 80f);
			tk2dSlicedSprite invalid = Sliced(input, "PlayerNameInvalid", "input_invalid", 400f, 80f);
			// Only the valid plate shows at first.
			invalid.gameObject.SetActive(false);
			TextMeshPro nameText = Text(input, "PlayerNameText", string.Empty);
			TextMeshPro placeholder = Loc(input, "PlayerNamePlaceholder", "Dialog.PlayerInfo.Name").textObject;
			// Names shorter than 3 characters fail minLength. Non-alphanumeric characters are
			// removed, not refused.
			tk2dInputField field = input.Add<tk2dInputField>(
				"bgValidSprite", valid,
				"bgInvalidSprite", invalid,
				"nameText", nameText,
				"placeholderText", placeholder,
				"minLength", 3,
				"lineType", UnityEngine.UI.InputField.LineType.SingleLine,
				"inputType", UnityEngine.UI.InputField.InputType.Standard,
				"keyboardType", TouchScreenKeyboardType.Default,
				"characterValidation", UnityEngine.UI.InputField.CharacterValidation.Alphanumeric,
				"validationType", tk2dInputField.ValidationType.RemoveInvalidCharacters);
			// A tap anywhere on the input object reaches field.OnInputClick.
			Click(input, field, "OnInputClick");

			GameObject ok = Button(go, "PlayerInfoOkButton", d, "OnOkPressed", 0f, -1.7f);
			tk2dSprite confirm = ok.Add<tk2dSprite>();
			confirm.SetSprite(MenuData, "play_icon_bg/0");
			Label(ok, "PlayerInfoOkText", "Button.Ok", 0f, 0f);
			return Kit.Fill(d, "avatarSprite", avatar, "nameInput", field, "confirmButton", confirm);
		}

		/// <summary>
		/// The lucky wheel: a turning circle of eight prize sectors, the dot thrown onto it, the spin and
		/// second-try buttons, the prize and the close button.
		/// </summary>
		private static BaseDialog LuckyWheelDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			LuckyWheelDialog d = Dialog<LuckyWheelDialog>(root, "DialogLuckyWheel", "LuckyWheel.Title", 900f, out go, out title);
			GameObject wheelGo = Kit.Go("LuckyWheel", go, 0f, 0.8f);
			GameObject circle = Kit.Go("WheelCircle", wheelGo, 0f, -1.2f);
			Sprite(circle, "WheelCircleSprite", "lucky_wheel");
			Theme.luckyWheelBorder.Add(Sprite(circle, "WheelCircleBorder", "lucky_wheel_border"));
			// There is one sector text per PRIZES entry, so the count always follows that array.
			// Every text starts at the circle's centre.
			TextMeshPro[] sectors = new TextMeshPro[LuckyWheelController.PRIZES.Length];
			for (int i = 0; i < sectors.Length; i++)
			{
				sectors[i] = Text(circle, "Sector" + i, string.Empty, 0f, 0f, 3f);
			}
			GameObject dotGo = Kit.Go("LuckyDot", wheelGo, 0f, 1.4f);
			Sprite(dotGo, "LuckyDotSprite", "dot", CircleData);
			dotGo.Add<CircleCollider2D>();
			GameObject stick = Kit.Go("LuckyDotStick", dotGo, 0f, 0.4f);
			tk2dSprite stickSprite = stick.Add<tk2dSprite>();
			stickSprite.SetSprite(CircleData, "stick");
			MeshRenderer stickMesh = stick.Add<MeshRenderer>();
			// The stick's renderer starts switched off. LuckyDot receives that renderer as
			// "stick".
			stickMesh.enabled = false;
			LuckyDot dot = dotGo.Add<LuckyDot>("circleTransform", circle.transform, "stick", stickMesh);

			GameObject spin = Button(go, "LuckyWheelSpinButton", d, "OnSpinClicked", 0f, -2.6f);
			Sliced(spin, "LuckyWheelSpinBg", "buton_google_off", 300f, 90f);
			Label(spin, "LuckyWheelSpinText", "LuckyWheel.Spin", 0f, 0f);
			// The spin and second-try buttons share one place. Second-try starts hidden, so only
			// spin shows at first.
			GameObject second = Button(go, "LuckyWheelSecondTryButton", d, "OnSecondTryClicked", 0f, -2.6f);
			Sliced(second, "LuckyWheelSecondTryBg", "buton_google_off", 480f, 90f);
			Sprite(second, "LuckyWheelSecondTryIcon", "icons/video", -1.8f, 0f);
			Label(second, "LuckyWheelSecondTryText", "LuckyWheel.SecondTry", 0.2f, 0f, 3f);
			second.SetActive(false);
			TextMeshPro prize = Text(go, "LuckyWheelPrize", string.Empty, 0f, 1.6f, 7f);
			// The prize text stays hidden until set.
			prize.gameObject.SetActive(false);
			GameObject close = Button(go, "LuckyWheelCloseButton", d, "OnCloseDialogPressed", 2.2f, 4.1f);
			Sprite(close, "LuckyWheelCloseIcon", "icons/close");

			LuckyWheelController controller = wheelGo.Add<LuckyWheelController>(
				"circle", circle.transform,
				"luckyDot", dot,
				"sectorTexts", sectors,
				"spinButton", spin,
				"secondTryButton", second,
				"prizeText", prize,
				"coinParticles", Coins(go, "LuckyWheelCoins"));
			return Kit.Fill(d, "luckyWheelController", controller);
		}

		private static BaseDialog ReviveDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			ReviveDialog d = Dialog<ReviveDialog>(root, "DialogRevive", "Dialog.Revive.Title", 500f, out go, out title);
			// The countdown starts as "3" and the coin price as "100".
			TextMeshPro countdown = Text(go, "ReviveCountdown", "3", 0f, 0.6f, 8f);

			GameObject coins = Button(go, "ReviveCoinsButton", d, "OnReviveClicked", 0f, -0.7f);
			Sliced(coins, "ReviveCoinsBg", "buton_google_off", 300f, 90f);
			Sprite(coins, "ReviveCoinsIcon", "coin", -0.6f, 0f);
			TextMeshPro value = Text(coins, "ReviveCoinsValue", "100", 0.3f, 0f);
			// The coins, ad and no-internet buttons share one place, and all three start active.
			// ReviveDialog gets each one through its own field.
			GameObject ad = Button(go, "ReviveAdButton", d, "OnReviveAdClicked", 0f, -0.7f);
			Sliced(ad, "ReviveAdBg", "buton_google_off", 300f, 90f);
			Sprite(ad, "ReviveAdIcon", "icons/video");
			GameObject noInternet = Button(go, "ReviveNoInternetButton", d, "OnReviveNoInternetClicked", 0f, -0.7f);
			Sliced(noInternet, "ReviveNoInternetBg", "buton_google_off", 300f, 90f);
			Sprite(noInternet, "ReviveNoInternetIcon", "icons/video");
			GameObject popup = Kit.Go("ReviveNoInternetPopup", go, 0f, -2.28f);
			Sliced(popup, "ReviveNoInternetPopupBg", "popup_bg", 400f, 80f);
			TextMeshPro popupText = Label(popup, "ReviveNoInternetPopupText", "Shop.NoInternet", 0f, 0f, 3f);
			// The no-internet popup starts hidden.
			popup.SetActive(false);

			GameObject no = Button(go, "ReviveNoButton", d, "OnBackClicked", 0f, -1.8f);
			Label(no, "ReviveNoText", "Button.NoThanks", 0f, 0f, 3f);

			return Kit.Fill(d,
				"buttonAd", ad,
				"buttonCoins", coins,
				"buttonNoInternet", noInternet,
				"buttonCoinsValue", value,
				"countDownText", countdown,
				"noInternetPopup", popup.transform,
				"noInternetPopupText", popupText);
		}

		/// <summary>
		/// Buy lives: the lives timer and three offers, each a button whose child 0 is its plate (greyed
		/// when the offer can't be taken) and, for the in-app one, child 3 its price.
		/// </summary>
		private static BaseDialog BuyLivesDialog(GameObject root)
		{
			GameObject go;
			LocalizedTextPro3D title;
			DialogBuyLives d = Dialog<DialogBuyLives>(root, "DialogBuyLives", "Dialog.BuyLives.Title", 800f, out go, out title);
			LocalizedTextPro3D message = Loc(go, "DialogBuyLivesMessage", "Dialog.BuyLives.Message", 0f, 2.4f, 3.5f);
			Theme.dialogTexts.Add(message.textObject);
			GameObject counter = Kit.Go("BuyLivesTimeCounter", go, 0f, 1.7f);
			Label(counter, "BuyLivesNextLifeText", "Lives.NextIn", -0.6f, 0f, 3f);
			TextMeshPro timer = Text(counter, "BuyLivesTimer", string.Empty, 0.9f, 0f);

			GameObject video = Offer(go, "BuyLivesVideoButton", d, "OnLivesAdClicked", 0.7f, "icons/video", "Lives.Video");
			GameObject coins = Offer(go, "BuyLivesCoinsButton", d, "OnLivesCoinsClicked", -0.5f, "coin", "Lives.Coins");
			GameObject inapp = Offer(go, "BuyLivesInappButton", d, "OnLivesInappClicked", -1.7f, "heart_unlimited", "Lives.Unlimited");
			// The price is added after Offer returns, so it becomes child 3 of the in-app button
			// (plate, icon and text are 0 to 2). Any child added to Offer before it would shift
			// that index.
			Text(inapp, "BuyLivesInappPrice", string.Empty, 1.5f, 0f);

			GameObject close = Button(go, "BuyLivesCloseButton", d, "OnNegativeClick", 2.2f, 3.6f);
			Sprite(close, "BuyLivesCloseIcon", "icons/close");

			return Kit.Fill(d,
				"textMessage", message,
				"textTitle", title,
				"timerText", timer,
				"livesTimeCounter", counter,
				"videoAdBtn", video.transform,
				"coinsBtn", coins.transform,
				"inappBtn", inapp.transform);
		}

		private static GameObject Offer(GameObject parent, string name, Component target, string method, float y, string icon, string key)
		{
			// Children are made in the order plate, icon, text. The plate must stay first, because
			// it is the child 0 that gets greyed.
			GameObject b = Button(parent, name, target, method, 0f, y);
			Sliced(b, name + "Bg", "buton_google_off", 480f, 100f);
			Sprite(b, name + "Icon", icon, -1.8f, 0f);
			Label(b, name + "Text", key, -0.2f, 0f, 3f);
			return b;
		}

		/// <summary>The "new pin unlocked" popup: off until a pin is earned.</summary>
		private static AchievementPopup BuildAchievementPopup()
		{
			// The popup is its own root at z -6 and y 3.2, outside the dialog root.
			GameObject go = Kit.Go("AchievementPopup", (Component)null, 0f, 3.2f, -6f);
			GameObject panel = Kit.Go("AchievementPopupPanel", go);
			Sliced(panel, "AchievementPopupBg", "popup_bg", 520f, 180f);
			TextMeshPro title = Text(panel, "AchievementPopupTitle", string.Empty, 0.4f, 0.35f);
			TextMeshPro message = Text(panel, "AchievementPopupMessage", string.Empty, 0.4f, -0.25f, 3f);
			tk2dSprite pin = Sprite(panel, "AchievementPopupPin", "pins/20", CircleData, -1.8f, 0f);
			// Only the panel is switched off. The root stays active, so the AchievementPopup on it
			// keeps running while nothing shows.
			panel.SetActive(false);
			return go.Add<AchievementPopup>("popup", panel, "textTitle", title, "textMessage", message, "pinSprite", pin);
		}
	}
}
