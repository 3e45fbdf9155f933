using System;
using UnityEngine;
using Xunit;

/// <summary>Every rewarded video pays what it promises (revive, result, lives, shop, lucky wheel), interstitials, connectivity.</summary>
public class AdsTests
{
	// Win or lose the first level of a first session (4 dots: spaced throws stick, two at once collide).
	private static readonly string[] WinLevel1 = { "wait 2", "tap DialogTutorialOkButton", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 3" };
	private static readonly string[] LoseLevel1 = { "wait 2", "tap DialogTutorialOkButton", "wait 1", "key UpArrow", "wait 0.1", "key UpArrow", "wait 3" };

	// A game that has played a session and stands at this level, as an earlier session would have left it.
	private static GameRun AtLevel(int level, bool adsRemoved = false)
	{
		GameRun game = new GameRun();
		game.Play("wait 1");
		game.SetSaved("currentLevel", level);
		game.SetSaved("removeAds", adsRemoved);
		return game;
	}

	[Theory]
	[InlineData(true, "VideoRewardWin", 215)]
	[InlineData(false, "VideoRewardLost", 100)]
	public void ResultVideoPaysOncePerResult(bool win, string button, int coins)
	{
		GameRun game = new GameRun();
		string o = game.Play(GameRun.Join(win ? WinLevel1 : LoseLevel1, "tap " + button, "wait 8", "show", "tap " + button, "wait 8", "pause"));
		Assert.Contains("Heyzap: incentivized incentivized_result_complete", o);
		Assert.Contains("ResultCoinsText \"" + coins + "\"", GameRun.Part(o, "show"));
		Assert.Contains("ERROR: tap: no active object '" + button + "'", o);
		Assert.Equal(coins, game.Pref("Player.Coins"));
	}

	[Fact]
	public void ResultVideoOfflineWithNoVideoShowsTheNoInternetPopup()
	{
		GameRun game = new GameRun { Online = false };
		string o = game.Play(GameRun.Join(LoseLevel1, "tap VideoRewardLost", "wait 0.6", "show"));
		Assert.DoesNotContain("incentivized show", o);
		Assert.Contains("ResultNoInternetText \"No internet connection\"", GameRun.Part(o, "show"));
	}

	// Level 7, no coins: a loss past half the dots offers the revive by video.
	private static readonly string[] LoseLevel7Late = { "wait 4", "tap ArcadePlayButton", "wait 2", "key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 0.1", "key UpArrow", "wait 2", "tap ReviveAdButton" };

	[Fact]
	public void ReviveVideoGoesOnWhenFinishedEndsTheRunWhenCutShort()
	{
		GameRun game = AtLevel(7);
		string watched = game.Play(GameRun.Join(LoseLevel7Late, "wait 6", "show", "key UpArrow", "wait 0.05", "show"));
		Assert.Contains("Heyzap: incentivized incentivized_result_complete", watched);
		string after = GameRun.Part(watched, "show");
		Assert.Contains("GamePinsCountText \"2\"", after);
		Assert.DoesNotContain("ScreenResult", after);
		Assert.Contains("GamePinsCountText \"1\"", watched.Substring(watched.LastIndexOf("> done key UpArrow")));

		// The back key while the video shows closes it: cut short, the run ends.
		string cut = game.Play(GameRun.Join(LoseLevel7Late, "wait 1", "key Escape", "wait 2", "show"));
		Assert.Contains("Heyzap: incentivized incentivized_result_incomplete", GameRun.Part(cut, "key Escape"));
		Assert.Contains("ScreenResult/ResultCard/ResultSmallText \"Try again\"", GameRun.Part(cut, "show"));
	}

	[Fact]
	public void BuyLivesVideoGivesTwoLivesOnlyWhileTheyFitUnder15()
	{
		GameRun game = AtLevel(12);
		string[] loseThenLives = { "wait 4", "tap ArcadePlayButton", "wait 2", "key UpArrow", "wait 0.1", "key UpArrow", "wait 3", "tap ResultLivesButton", "wait 1", "tap BuyLivesVideoButton", "wait 7", "show", "pause" };

		// Over the result screen: 14 - 1 lost = 13, the video brings 15 (and no coins).
		game.EditPrefs(p => { p["Player.CurrentLivesCount"] = 14; p["Player.CurrentLivesStartTime"] = GameRun.Now.ToString(); });
		string fits = game.Play(loseThenLives);
		Assert.Contains("Heyzap: incentivized incentivized_result_complete", fits);
		Assert.Contains("ResultLivesCount \"15\"", GameRun.Part(fits, "show"));
		Assert.Equal(15, game.Pref("Player.CurrentLivesCount"));
		Assert.Equal(0, game.Pref("Player.Coins"));

		// 15 - 1 = 14: two more would pass 15, the video button takes no tap.
		string full = game.Play(loseThenLives);
		Assert.Contains("tap: 'BuyLivesVideoButton' is disabled", full);
		Assert.Equal(14, game.Pref("Player.CurrentLivesCount"));

		// Over the menu, out of lives.
		game.EditPrefs(p => { p["Player.CurrentLivesCount"] = 0; p["Player.CurrentLivesStartTime"] = GameRun.Now.ToString(); });
		string menu = game.Play("wait 4", "tap MainLivesButton", "wait 1", "tap BuyLivesVideoButton", "wait 7", "show", "pause");
		Assert.Contains("MainLivesCount \"2\"", GameRun.Part(menu, "show"));
		Assert.Equal(2, game.Pref("Player.CurrentLivesCount"));
	}

	[Fact]
	public void ShopVideoPays150AndWheelVideoGivesOneMoreSpin()
	{
		GameRun game = AtLevel(12);
		string o = game.Play("wait 4", "tap TabShop", "wait 2", "tap FreeCoinsItem", "wait 7", "show",
			"tap ShopSpins", "wait 2", "tap LuckyWheelSpinButton", "wait 5", "tap LuckyWheelSecondTryButton", "wait 6", "show", "pause");
		Assert.Contains("MainCoinsText \"150\"", GameRun.Part(o, "show"));
		Assert.Equal(2, o.Split("incentivized_result_complete").Length - 1);
		Assert.Contains("Analytics: event Video_Lucky_Wheel", o);
		string wheel = GameRun.Part(o.Substring(o.IndexOf("> done tap LuckyWheelSecondTryButton")), "show");
		Assert.Contains("LuckyWheelSpinText \"SPIN\"", wheel);
		Assert.DoesNotContain("LuckyWheelSecondTryButton", wheel);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void InterstitialBetweenLevelAndResultNeverAfterRemoveAds(bool adsRemoved)
	{
		GameRun game = AtLevel(12, adsRemoved);
		string o = game.Play("wait 4", "tap ArcadePlayButton", "wait 2", "key UpArrow", "wait 0.1", "key UpArrow", "wait 2", "show");
		Assert.Contains("Heyzap: interstitial available", o);
		Assert.Equal(!adsRemoved, o.Contains("Heyzap: interstitial show"));
		Assert.Equal(!adsRemoved, o.Contains("Heyzap: banner show"));
		Assert.Contains("ResultLevelText \"1-12\"", GameRun.Part(o, "show"));
	}

	// The player's online setting is fixed per run: the menu and shop are checked per session, and the
	// change during a run in process on NetworkTools (below).
	[Fact]
	public void OfflineHidesTheWheelButtonAndShowsTheShopOfflinePanelOnlineBringsThemBack()
	{
		GameRun game = AtLevel(12);
		string[] menuThenShop = { "wait 4", "tap TabShop", "wait 2", "show", "tap FreeCoinsItem", "wait 7", "pause" };
		game.Online = false;
		string off = game.Play(menuThenShop);
		Assert.DoesNotContain("Show lucky wheel", off);
		Assert.Contains("ShopNoInternetText \"No internet connection\"", GameRun.Part(off, "show"));
		Assert.DoesNotContain("ShopSpinsText", GameRun.Part(off, "show"));
		Assert.Contains("AdsController :: no rewarded video ready", off);
		Assert.Equal(0, game.Pref("Player.Coins"));

		game.Online = true;
		string on = game.Play(menuThenShop);
		Assert.Contains("Show lucky wheel", on);
		Assert.Contains("ShopSpinsText \"Free spin!\"", GameRun.Part(on, "show"));
		Assert.DoesNotContain("ShopNoInternet", GameRun.Part(on, "show"));
		Assert.Equal(150, game.Pref("Player.Coins"));
	}

	[Fact]
	public void NetworkToolsTellsAChangeOnlyWhileWatching()
	{
		Host.Reset();
		Host.Online = true;
		try
		{
			NetworkTools net = new GameObject("NetworkTools").AddComponent<NetworkTools>();
			string heard = "";
			net.onInternetEnabled += () => heard += "+";
			net.onInternetDisabled += () => heard += "-";
			net.StartNetworkAndTimeCheck();
			InProcessGame.Frames(70 * Host.FrameTime);
			Assert.Equal("", heard);

			Host.Online = false;
			InProcessGame.Frames(70 * Host.FrameTime);
			Assert.Equal("-", heard);
			Assert.False(net.INTERNET);

			// Paused (during play): a change is not seen until the watching resumes.
			net.PauseNetworkTools();
			Host.Online = true;
			InProcessGame.Frames(70 * Host.FrameTime);
			Assert.Equal("-", heard);
			net.ResumeNetworkTools();
			Assert.Equal("-+", heard);
			Assert.True(net.INTERNET);
		}
		finally
		{
			Host.Online = true;
			Host.Reset();
		}
	}
}
