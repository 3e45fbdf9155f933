/*
 * Drives the dialogs in two ways. Most tests hand GameRun a script of waits, taps, key presses and
 * show commands, then search the text it returns, cutting it with GameRun.Part down to one
 * command. Those commands are often shows tagged like #paused so that each one can be picked out.
 * The last two tests run the game in this process through InProcess, call DialogController
 * directly, tap named objects and read TextMeshPro texts. Plays of one GameRun share saved data,
 * so the settings and rate tests see in a later Play what an earlier one chose. They check it
 * through Pref and Saved, or by reading PlayerPrefs.json from the test's data directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using TMPro;
using UnityEngine;
using Xunit;
using static InProcessGame;

/// <summary>Pause, settings, the rate prompt, player info; the text dialogs and the dialog queue.</summary>
public class DialogsTests
{
	private static readonly string[] IntoLevelOne = { "wait 2", "tap DialogTutorialOkButton", "wait 1" };

	/// <summary>
	/// Four throws a second apart on the first level's four dots, then time for the result screen
	/// to come up.
	/// </summary>
	private static readonly string[] WinLevelOne = GameRun.Join(IntoLevelOne,
		"key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 4");

	/// <summary>The back key and the pause button stop the play; back or Continue resumes it, Menu leaves.</summary>
	[Fact]
	public void PauseStopsThePlayContinueResumesAndMenuLeaves()
	{
		// Each throw is sent both while paused and after resuming; the dot counts at the tagged
		// shows tell which of them took effect.
		string output = new GameRun().Play(GameRun.Join(IntoLevelOne,
			"key Escape", "wait 1", "show",
			"key UpArrow", "wait 1", "show #paused",
			"key Escape", "wait 1", "key UpArrow", "wait 1", "show #resumed",
			"tap PauseButton", "wait 1", "tap PauseContinueButton", "wait 1", "show #continued",
			"key UpArrow", "wait 1", "show #thrown",
			"tap PauseButton", "wait 1", "tap PauseMenuButton", "wait 2", "show #menu"));

		// The untagged show is the only plain one, so this part is the view right after the back
		// key paused the game.
		Assert.Contains("DialogPauseTitle \"PAUSE\"", GameRun.Part(output, "show"));
		// Still 4: the throw made while the pause dialog was up did not count.
		Assert.Contains("GamePinsCountText \"4\"", GameRun.Part(output, "show #paused"));
		string resumed = GameRun.Part(output, "show #resumed");
		Assert.Contains("GamePinsCountText \"3\"", resumed);
		Assert.DoesNotContain("DialogPause", resumed);
		Assert.DoesNotContain("DialogPause", GameRun.Part(output, "show #continued"));
		Assert.Contains("GamePinsCountText \"2\"", GameRun.Part(output, "show #thrown"));
		string menu = GameRun.Part(output, "show #menu");
		Assert.Contains("ScreenMain/", menu);
		Assert.DoesNotContain("ScreenGameplay/", menu);
	}

	/// <summary>Settings from the result screen and from the menu; the choices outlive a restart.</summary>
	[Fact]
	public void SettingsToggleAndKeepSoundsMusicNotificationsAndLanguage()
	{
		GameRun game = new GameRun();
		// The settings are opened from the result screen after a win, and About is opened from
		// inside them. The point is that OK and then back return through the dialogs one at a
		// time.
		string first = game.Play(GameRun.Join(WinLevelOne,
			"tap ResultSettingsButton", "wait 1", "show #before",
			"tap SettingsNotificationsButton", "tap SettingsSoundsButton", "tap SettingsMusicButton", "show #off",
			"tap AboutButton", "wait 1", "show #about", "tap DialogTutorialOkButton", "wait 1", "show #back",
			"key Escape", "wait 1", "show #closed"));
		Assert.Contains("(playing music_menu)", GameRun.Part(first, "show #before"));
		// Turning notifications off logs the cancellation in the output of that very tap.
		Assert.Contains("Notifications cancelled", GameRun.Part(first, "tap SettingsNotificationsButton"));
		string off = GameRun.Part(first, "show #off");
		Assert.DoesNotContain("(playing", off);
		Assert.Contains("SettingsSoundsOff [icons/off]", off);
		Assert.Contains("SettingsMusicOff [icons/off]", off);
		Assert.Contains("SettingsNotificationsOff [icons/off]", off);
		Assert.Contains("DialogTutorialTitle \"About\"", GameRun.Part(first, "show #about"));
		Assert.Contains("DialogSettingsTitle \"SETTINGS\"", GameRun.Part(first, "show #back"));
		// Back closes the dialog; the result screen stays.
		string closed = GameRun.Part(first, "show #closed");
		Assert.DoesNotContain("DialogSettings", closed);
		Assert.Contains("ScreenResult/", closed);
		// The notifications choice is saved as 0, not as a boolean.
		Assert.Equal(0, game.Pref("Player.NotificationsEnabled"));

		// A second Play of the same GameRun, so the sounds, music and notifications turned off
		// above must already show in the menu's settings.
		List<string> commands = new List<string> { "wait 2", "show #menu", "tap SettingsButton", "wait 1", "show #settings" };
		// Ten steps right, each with its own show, so every flag shown along the way can be
		// checked in order.
		for (int i = 1; i <= 10; i++)
		{
			commands.AddRange(new[] { "tap LanguageRightButton", "wait 0.3", "show #right" + i });
		}
		// The tenth right step lands on language/en; one step left from there shows china. So the
		// instructions and the saved language that follow are Chinese.
		commands.AddRange(new[] { "tap LanguageLeftButton", "wait 0.3", "show #left",
			"tap InstructionsButton", "wait 1", "show #instructions", "tap DialogTutorialOkButton", "wait 1",
			"tap SettingsMusicButton", "show #music" });
		string second = game.Play(commands.ToArray());
		Assert.DoesNotContain("(playing", GameRun.Part(second, "show #menu"));
		string settings = GameRun.Part(second, "show #settings");
		Assert.Contains("SettingsSoundsOff [icons/off]", settings);
		Assert.Contains("SettingsMusicOff [icons/off]", settings);
		Assert.Contains("SettingsNotificationsOff [icons/off]", settings);
		string[] flags = { "language/de", "language/pt", "language/fr", "language/es", "language/it", "language/sk", "language/ru", "language/cz", "china", "language/en" };
		for (int i = 0; i < flags.Length; i++)
		{
			Assert.Contains("SettingsLanguageFlag [" + flags[i] + "]", GameRun.Part(second, "show #right" + (i + 1)));
		}
		// Each language's texts come in at once: German after one step, Chinese back at the last code.
		Assert.Contains("DialogSettingsTitle \"EINSTELLUNGEN\"", GameRun.Part(second, "show #right1"));
		Assert.Contains("SettingsLanguageFlag [china]", GameRun.Part(second, "show #left"));
		Assert.Contains("DialogTutorialTitle \"玩法说明\"", GameRun.Part(second, "show #instructions"));
		Assert.Contains("(playing music_menu)", GameRun.Part(second, "show #music"));
		PlayerData saved = game.Saved;
		// The last language chosen is stored as its culture code.
		Assert.Equal("zh-CN", saved.GetLanguage());
		Assert.False(saved.IsSounds());
		Assert.True(saved.IsMusic());
	}

	/// <summary>Level 15 from the menu's Play and won: throws timed for its circle (two speeds, one dot on it).</summary>
	private static readonly string[] WinLevelFifteen =
	{
		"wait 2", "tap ArcadePlayButton", "wait 2.5", "key UpArrow", "wait 1", "key UpArrow", "wait 1.5", "key UpArrow", "wait 1.5",
		"key UpArrow", "wait 1.5", "key UpArrow", "wait 0.9", "key UpArrow", "wait 4", "show #rate"
	};

	/// <summary>The rate prompt after a 15th level win: 1-3 stars thank, back does nothing more, 4 stars rate; then never again.</summary>
	[Fact]
	public void RatePromptThanksIgnoresBackAndOpensTheStoreOnce()
	{
		GameRun game = new GameRun();
		// A first short session so that the saved level set below applies to a game past its first
		// start.
		game.Play("wait 1");

		// Set before every run, so each run plays and wins level 15 again.
		game.SetSaved("currentLevel", 15);
		string thanks = game.Play(GameRun.Join(WinLevelFifteen, "tap RateStar3", "tap RateOkButton", "wait 1", "show #after"));
		Assert.Contains("ResultBigText \"WELL DONE!\"", GameRun.Part(thanks, "show #rate"));
		Assert.Contains("DialogRateTitle", GameRun.Part(thanks, "show #rate"));
		Assert.Contains("DialogTutorialTitle \"Thank you!\"", GameRun.Part(thanks, "show #after"));
		// One to three stars only thank; the store is not opened and the game is not marked rated.
		Assert.DoesNotContain("OpenURL", thanks);
		Assert.False(game.Saved.IsRated);

		game.SetSaved("currentLevel", 15);
		// The back button closes the prompt without a thank-you dialog or a rating.
		string back = game.Play(GameRun.Join(WinLevelFifteen, "tap RateBackButton", "wait 1", "show #after"));
		Assert.Contains("DialogRateTitle", GameRun.Part(back, "show #rate"));
		Assert.DoesNotContain("Dialogs/", GameRun.Part(back, "show #after"));
		Assert.DoesNotContain("OpenURL", back);
		Assert.False(game.Saved.IsRated);

		game.SetSaved("currentLevel", 15);
		// Four stars open the store page, leave no dialog behind and mark the game rated.
		string rate = game.Play(GameRun.Join(WinLevelFifteen, "tap RateStar4", "tap RateOkButton", "wait 1", "show #after"));
		Assert.Contains("DialogRateTitle", GameRun.Part(rate, "show #rate"));
		Assert.Contains("OpenURL: http://play.google.com/store/apps/details?id=", rate);
		Assert.DoesNotContain("Dialogs/", GameRun.Part(rate, "show #after"));
		Assert.True(game.Saved.IsRated);

		game.SetSaved("currentLevel", 15);
		// Once rated, a fifteenth-level win shows its result with no rate prompt at all.
		string rated = game.Play(WinLevelFifteen);
		Assert.Contains("ResultBigText \"WELL DONE!\"", GameRun.Part(rated, "show #rate"));
		Assert.DoesNotContain("DialogRate", rated);
	}

	/// <summary>
	/// Nothing in the game opens some dialogs (ShowPlayerInfo; the two-button text only after a night
	/// theme trial): the game in this process, a first session (level 1 with its hint open), and the test
	/// calls DialogController as the game would.
	/// </summary>
	private static void InProcess(string dataDir, Action<DialogController> body)
	{
		try
		{
			// Starts the game on the given data directory and runs three seconds of frames, enough
			// for the first level and its hint dialog.
			Start(dataDir);
			Frames(3f);
			body(ScreenManager.Instance.dialogController);
		}
		finally
		{
			// Stop runs in finally, so a failing assertion inside the body still stops the
			// in-process game.
			Stop();
		}
	}

	private static string Text(string name)
	{
		// Reads the text of the named object's TextMeshPro component.
		return GameObject.Find(name).GetComponent<TextMeshPro>().text;
	}

	/// <summary>The player info dialog waits for the open hint, wraps the avatars, refuses a short name, saves and closes Positive.</summary>
	[Fact]
	public void PlayerInfoWaitsItsTurnWrapsAvatarsRefusesAShortNameAndSaves()
	{
		// A fresh temporary directory, so the prefs file read at the end holds only what this test
		// saved.
		string dir = Directory.CreateTempSubdirectory("game-test-").FullName;
		List<BaseDialog.ResultState> results = new List<BaseDialog.ResultState>();
		InProcess(dir, dialogs =>
		{
			Assert.IsType<TutorialDialog>(dialogs.GetCurrentDialog);
			// Asked for while the hint is open, the player info dialog has to wait. A second later
			// the hint is still the current dialog.
			dialogs.ShowPlayerInfo(results.Add, BaseDialog.ResultState.Negative);
			Frames(1f);
			Assert.IsType<TutorialDialog>(dialogs.GetCurrentDialog);
			Tap("DialogTutorialOkButton");
			PlayerInfoDialog info = Assert.IsType<PlayerInfoDialog>(dialogs.GetCurrentDialog);
			Assert.Equal(0, info.CurrentAvatar);

			// Avatars wrap. Left from avatar 0 shows avatars/9, and two steps right then go 9 to 0
			// to 1.
			Tap("AvatarLeftButton");
			Assert.Equal("avatars/9", GameObject.Find("PlayerAvatar").GetComponent<tk2dSprite>().CurrentSpriteName);
			Tap("AvatarRightButton");
			Tap("AvatarRightButton");
			Assert.Equal(1, info.CurrentAvatar);

			Tap("PlayerNameInput");
			// The '!' is dropped from the typed text, leaving the two-letter name ab.
			Assert.True(Host.TypeOnKeyboard("a!b"));
			Frames(0.1f);
			Assert.Equal("ab", Text("PlayerNameText"));
			Tap("PlayerInfoOkButton");
			// A name of two letters is refused: the dialog stays open, no result is reported and
			// no name is saved.
			Assert.Same(info, dialogs.GetCurrentDialog);
			Assert.Empty(results);
			Assert.False(ZPlayerPrefs.HasKey(Keys.KEY_PLAYER_NAME));

			Tap("PlayerNameInput");
			// The space is dropped as well. The saved name is DotMaster, not abDotMaster, so the
			// earlier ab is not kept.
			Host.TypeOnKeyboard("Dot Master");
			Frames(0.1f);
			Tap("PlayerInfoOkButton");
			// The dialog closes with Positive even though Negative was the state passed in.
			Assert.Equal(new[] { BaseDialog.ResultState.Positive }, results);
			Assert.Null(dialogs.GetCurrentDialog);
			// Saved while the game still runs, so that PlayerPrefs.json in the data directory
			// holds the name and avatar once the game has stopped.
			PlayerPrefs.Save();
		});
		JsonObject prefs = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
		Assert.Equal("DotMaster", (string)prefs[Keys.KEY_PLAYER_NAME]);
		Assert.Equal(1, (int)prefs[Keys.KEY_PLAYER_AVATAR]);
	}

	/// <summary>ShowText: the one-button and the two-button dialog show their title and message and close with their result.</summary>
	[Fact]
	public void TextDialogsShowTheirTextsAndCloseWithTheirResult()
	{
		List<BaseDialog.ResultState> results = new List<BaseDialog.ResultState>();
		InProcess(Directory.CreateTempSubdirectory("game-test-").FullName, dialogs =>
		{
			// The hint is closed first so that the text dialogs shown next come up in their own
			// order.
			Tap("DialogTutorialOkButton");
			// Two dialogs are queued at once. The two-button one, asked for first, comes up first,
			// and the one-button note waits behind it.
			dialogs.ShowText(results.Add, BaseDialog.ResultState.Negative, "Night", "Keep it?", true);
			dialogs.ShowText(results.Add, BaseDialog.ResultState.Positive, "Note", "Read me");
			Frames(1f);
			Assert.IsType<TwoButtonDialog>(dialogs.GetCurrentDialog);
			Assert.Equal("Night", Text("DialogTwoButtonTitle"));
			Assert.Equal("Keep it?", Text("DialogTwoButtonMessage"));
			// Yes gives Positive although Negative was passed in. The queued note comes up at
			// once, with no frames in between.
			Tap("TwoButtonYes");
			Assert.Equal("Note", Text("DialogTutorialTitle"));
			Assert.Equal("Read me", Text("DialogTutorialMessage"));
			// A tap on the background closes the one-button note, adding the second Positive.
			Tap("DialogBackground");
			dialogs.ShowText(results.Add, BaseDialog.ResultState.Positive, "Night", "Keep it?", true);
			Frames(1f);
			// No gives Negative although Positive was passed in. With nothing left queued, no
			// dialog is current.
			Tap("TwoButtonNo");
			Assert.Null(dialogs.GetCurrentDialog);
		});
		Assert.Equal(new[] { BaseDialog.ResultState.Positive, BaseDialog.ResultState.Positive, BaseDialog.ResultState.Negative }, results);
	}
}
