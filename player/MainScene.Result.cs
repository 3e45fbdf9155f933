// ScreenResult: after every round. Top bar (coins, lives, settings), the result card (header, level,
// big and small texts, coin reward, life lost), the next/retry, menu and shop buttons, the video reward
// buttons, the skip-level button and the no-internet popup.
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;

namespace Player
{
	public static partial class MainScene
	{
		/// <summary>
		/// Builds the result screen as one object tree and then hands the parts that scripts need
		/// to the ScreenResult component in a single Kit.Fill call at the end.
		/// </summary>
		private static void BuildScreenResult()
		{
			GameObject go = Kit.Go("ScreenResult");
			// This must be set before any Button or VideoButton call below, because they pass
			// screenResult as the tap target. With a null target, Click would give the tk2dUIItem
			// a null sendMessageTarget.
			screenResult = go.AddComponent<ScreenResult>();
			tk2dSprite bg = Sprite(go, "ScreenResultBg", "menu_frame");
			// Only the background fade is listed, so the controller gets one item, with the
			// default duration of 0.25.
			AnimationController anim = Anim(go, Fade(bg, 0.25f));

			GameObject top = Kit.Go("ResultTopBar", go, 0f, 4.5f);
			Theme.Shadows(top, "ResultTop", -0.5f);
			GameObject coins = Button(top, "ResultCoins", screenResult, "OnShowShopClicked", 1.5f, 0f);
			tk2dSprite coinIcon = Sprite(coins, "ResultCoinIcon", "coin", -0.55f, 0f);
			tk2dSprite coinOverlay = Sprite(coins, "ResultCoinOverlay", "coin_white", -0.55f, 0f);
			// The white coin overlay starts with alpha zero, so it is invisible over the coin icon
			// until its alpha is raised. It is handed over as coinOverlay.
			coinOverlay.color = new Color(1f, 1f, 1f, 0f);
			TextMeshPro coinText = Text(coins, "ResultCoinsText", "0", 0.25f, 0f);
			CountdownAnimation lives = LivesButton(top, "Result", -1.5f, 0f, screenResult, "OnLivesClicked");
			// The settings button hangs from the screen root rather than the top bar, so its
			// offset of (-1, 3.6) is measured from the root.
			GameObject settings = Button(go, "ResultSettingsButton", screenResult, "OnSettingsClicked", -1f, 3.6f);
			Theme.iconSettingsResult = Sprite(settings, "ResultSettingsIcon", "icons/5");

			// The result card.
			GameObject card = Kit.Go("ResultCard", go, 0f, 1.2f);
			tk2dSlicedSprite cardBg = Sliced(card, "ResultCardBg", "dialog_bg", 520f, 420f);
			tk2dSprite header = Sprite(card, "ResultHeader", "dialog_header/3", 0f, 1.6f);
			tk2dSprite cardTop = Sprite(card, "ResultCardTop", "dialog_top", 0f, 1.9f);
			// The key is empty here. This label is passed below as textLevel.
			LocalizedTextPro3D level = Loc(card, "ResultLevelText", string.Empty, 0f, 1.6f, 5f);
			LocalizedTextPro3D big = Loc(card, "ResultBigText", "Result.Win", 0f, 0.6f, 7f);
			LocalizedTextPro3D small = Loc(card, "ResultSmallText", "Result.NextLevel", 0f, -0.3f);
			// big.textObject and small.textObject are already usable here because Loc links
			// textObject itself instead of waiting for Awake.
			Theme.Frame(cardTop, cardBg, big.textObject, small.textObject);

			GameObject reward = Kit.Go("CoinReward", card, 0f, -1f);
			Text(reward, "CoinRewardText", "+15", 0.3f, 0f, 5f);
			Sprite(reward, "CoinRewardIcon", "coin", -0.4f, 0f);
			// The life-lost group sits at the same card offset (0, -1) as the coin reward. Both
			// are handed over, as coinRewardGO and lifeLostGO.
			GameObject lifeLost = Kit.Go("LifeLost", card, 0f, -1f);
			Text(lifeLost, "LifeLostText", "-1", 0.3f, 0f, 5f);
			// The unlimited-heart sprite is built inactive, beside the plain heart.
			Sprite(lifeLost, "LifeLostUnlimited", "heart_unlimited", 0.3f, 0f).gameObject.SetActive(false);
			Sprite(lifeLost, "LifeLostHeart", "heart", -0.4f, 0f);

			// The buttons.
			GameObject next = Button(go, "NextButton", screenResult, "OnRetryPressed", 0f, -1.4f);
			tk2dSprite nextBg = Sprite(next, "NextButtonBg", "play_icon_bg/0");
			tk2dSprite nextIcon = Sprite(next, "NextButtonIcon", "icons/17");
			GameObject menu = Button(go, "MenuButton", screenResult, "OnMenuPressed", -1.6f, -1.4f);
			Sprite(menu, "MenuButtonIcon", "icons/menu");
			GameObject shop = Button(go, "ShopButton", screenResult, "OnShowShopClicked", 1.6f, -1.4f);
			Sprite(shop, "ShopButtonIcon", "icons/shop");

			// Both video buttons sit at y -2.9, the same height as the no-internet popup. All
			// three are handed to ScreenResult.
			GameObject videoWin = VideoButton(go, "VideoRewardWin", "+200", -2.9f);
			GameObject videoLost = VideoButton(go, "VideoRewardLost", "+100", -2.9f);
			GameObject skip = Button(go, "SkipLevelButton", screenResult, "OnSkipForCoinsPressed", 0f, -4f);
			Text(skip, "SkipPrice", "500", 0.3f, 0f);
			Sliced(skip, "SkipBg", "buton_google_off", 300f, 80f);
			Sprite(skip, "SkipCoin", "coin", -0.4f, 0f);
			Loc(skip, "SkipText", "Result.Skip", 0f, 0.45f, 3f);

			GameObject popup = Kit.Go("ResultNoInternetPopup", go, 0f, -2.9f);
			Sliced(popup, "ResultNoInternetBg", "popup_bg", 400f, 80f);
			Loc(popup, "ResultNoInternetText", "Shop.NoInternet", 0f, 0f, 3f);
			// The popup starts hidden. It is passed as a Transform (noInternetPopup), not as a
			// GameObject.
			popup.SetActive(false);

			// The arguments are name/value pairs. Each name is expected to match a ScreenResult
			// member, so renaming a member means changing its string here too.
			Kit.Fill(screenResult,
				"Type", ScreenManager.ScreenType.Result,
				"manager", screenManager,
				"animationController", anim,
				"imgDialogBg", header,
				"textBig", big,
				"textLevel", level,
				"textSmall", small,
				"imgButton", nextIcon,
				"imgButtonBg", nextBg,
				"btnAdRewardWin", videoWin,
				"btnAdRewardLost", videoLost,
				"btnSkipLevel", skip,
				"noInternetPopup", popup.transform,
				"coinsIndicator", coinText,
				"coinIcon", coinIcon,
				"coinOverlay", coinOverlay,
				"coinRewardGO", reward,
				"lifeLostGO", lifeLost,
				"particles", Coins(go, "ResultCoinParticles"),
				"particlesShort", Coins(go, "ResultCoinParticlesShort"),
				"livesButton", lives);
		}

		/// <summary>A "watch a video for coins" button: child 0 the amount, child 1 the video icon.</summary>
		private static GameObject VideoButton(GameObject parent, string name, string amount, float y)
		{
			GameObject b = Button(parent, name, screenResult, "OnWatchVideoForCoinsPressed", 0f, y);
			// Order matters: the amount text and then the icon are meant to be children 0 and 1,
			// so the background is added last.
			Text(b, name + "Amount", amount, 0.4f, 0f);
			Sprite(b, name + "Icon", "icons/video", -0.5f, 0f);
			Sliced(b, name + "Bg", "buton_google_off", 300f, 80f);
			return b;
		}
	}
}
