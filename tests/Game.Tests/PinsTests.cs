/*
 * Plays pin purchases, a special pin's unlock and the achievements page through GameRun sessions,
 * then checks the printed sprite and text lines along with PlayerPrefs. Pin unlock states are
 * saved as '|'-separated strings, one entry per pin, so the tests compare only their start.
 * PlayLevel is appended to a session to start level 1 and show its dots. Its seven steps follow
 * the commands before it, which sets the Steps indexes the asserts use.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The pins section and the achievements page.</summary>
public class PinsTests
{
	/// <summary>Level 1 from the menu, past its hint.</summary>
	private static readonly string[] PlayLevel = { "tap TabArcade", "wait 1", "tap ArcadePlayButton", "wait 2", "tap DialogTutorialOkButton", "wait 1", "show" };

	[Fact]
	public void BuyingAPinTakesItsPriceAndTheSelectedPinDressesTheDots()
	{
		GameRun game = GameRun.Started();
		// 500 coins cover one 250-coin pin but not two, so a second purchase would show in the
		// coins.
		game.EditPrefs(p => p["Player.Coins"] = 500);
		// A second tap on buy while the purchase runs buys nothing more; a pin tapped while the coins
		// sound loops ends the loop.
		string[] s = GameRun.Steps(game.Play(new[] {
			"tap TabPins", "wait 2", "tap Pin1", "wait 1", "show",  // 0-4
			"tap PinBuyButton", "tap PinBuyButton", "tap Pin0", "wait 2", "show" }.Concat(PlayLevel).ToArray()));
		Assert.Contains("PinBuyPanel/PinPrice \"250\"", s[4]);
		Assert.Contains("/Pin1/Lock [lock]", s[4]);
		// Step 9 follows both buy taps and the Pin0 tap; PlayLevel then fills steps 10-16.
		Assert.Contains("/Pin1/PinSprite [pins/1]", s[9]);
		Assert.DoesNotContain("/Pin1/Lock", s[9]);
		// Pin 1 stays selected after the Pin0 tap that comes right after the purchase; that tap is
		// the one that ends the coins sound loop.
		Assert.Contains("SelectedPin [pins/1]", s[9]);
		// 500 - 250 = 250: the second buy tap took nothing.
		Assert.Contains("MainCoinsText \"250\"", s[9]);
		Assert.DoesNotContain("SoundManager (playing", s[9]);
		Assert.Contains("ArcadeDot0 [pins/1]", s[16]);
		Assert.Equal(250, game.Pref("Player.Coins"));
		Assert.Equal(1, game.Pref("Player.SelectedPinID"));
		// The first entry, pin 0, is unlocked from the start; the second, pin 1, is now unlocked
		// too.
		Assert.StartsWith("1|1|0|", (string)game.Prefs["Player.NormalPinsUnlockState"]);

		// An unlocked pin: a tap selects it, it is saved, and the next level's dots wear it.
		s = GameRun.Steps(game.Play(new[] { "tap TabPins", "wait 2", "tap Pin0", "wait 1", "show" }.Concat(PlayLevel).ToArray()));
		// Here PlayLevel fills steps 5-11, so step 11 shows the level's dots.
		Assert.Contains("SelectedPin [pins/0]", s[4]);
		Assert.Contains("ArcadeDot0 [pins/0]", s[11]);
		Assert.Equal(0, game.Pref("Player.SelectedPinID"));
	}

	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		GameRun game = GameRun.Started();
		// One coin below the 250 price.
		game.EditPrefs(p => p["Player.Coins"] = 249);
		string[] s = GameRun.Steps(game.Play("tap TabPins", "wait 2", "tap Pin1", "wait 1", "tap PinBuyButton", "wait 2", "show"));
		Assert.Contains("/Pin1/Lock [lock]", s[6]);
		Assert.Contains("PinBuyPanel/PinPrice \"250\"", s[6]);
		Assert.Equal(249, game.Pref("Player.Coins"));
		Assert.Equal(0, game.Pref("Player.SelectedPinID"));
		// The state string is unchanged from a new game: only pin 0 is unlocked.
		Assert.StartsWith("1|0|0|", (string)game.Prefs["Player.NormalPinsUnlockState"]);
	}

	[Fact]
	public void ASpecialPinShowsItsTaskUnlocksInPlayOnceAndBadgesTheSectionUntilSeen()
	{
		GameRun game = GameRun.Started();
		// One throw short of the 100-pin task, so the first throw in play unlocks the pin.
		game.EditPrefs(p => p["Player.SpecialPinsThrow"] = 99);
		string output = game.Play(
			"tap TabPins", "wait 2", "tap SpecialPin1", "wait 1", "show",
			"tap TabArcade", "wait 1", "tap ArcadePlayButton", "wait 2", "tap DialogTutorialOkButton", "wait 1",
			"key UpArrow", "wait 1", "show", "key UpArrow", "wait 1", "key UpArrow", "wait 1", "key UpArrow", "wait 3");
		string[] s = GameRun.Steps(output);
		Assert.Contains("PinTask \"THROW 100 PINS\"", s[4]);
		Assert.Contains("PinProgress \"99/100\"", s[4]);
		// Step 13 is the show right after the first throw.
		Assert.Contains("AchievementPopupTitle \"New pin unlocked!\"", s[13]);
		Assert.Contains("AchievementPopupPin [pins/21]", s[13]);
		// Three more throws follow, and the popup must print only once.
		Assert.Single(Regex.Matches(output, "Achievement popup: New pin unlocked! THROW 100 PINS"));
		// Entry 1 means unlocked but not yet seen; the tap in the next session turns it into 2.
		Assert.StartsWith("0|1|0|", (string)game.Prefs["Player.SpecialPinsUnlockState"]);

		// Unseen: the badge; the pin pulses (locked look) until a tap reveals it.
		s = GameRun.Steps(game.Play("wait 1", "show", "tap TabPins", "wait 2", "tap SpecialPin1", "wait 1", "show"));
		// Step 1 is the menu show of the second session, before the pins tab opens.
		Assert.Contains("TabPinsBadge [notification]", s[1]);
		Assert.Contains("SpecialPin1/PinSprite [pins/21]", s[6]);
		Assert.StartsWith("0|2|0|", (string)game.Prefs["Player.SpecialPinsUnlockState"]);
		// A third session shows no badge once the pin has been seen.
		Assert.DoesNotContain("TabPinsBadge", GameRun.Steps(game.Play("wait 1", "show"))[1]);
	}

	[Fact]
	public void TheAchievementsPageStarsEachEarnedAchievement()
	{
		GameRun game = GameRun.Started();
		// The achievements page opens from the endless tab, so endless is unlocked first.
		game.SetSaved("endlessUnlocked", true);
		game.EditPrefs(p =>
		{
			// Only the value 1 earns a star: ArcadeLevel240 set to 2 and ArcadeLevel60 with no
			// entry both show stars/0.
			p[nameof(Achievement.ArcadeLevel10)] = 1;
			p[nameof(Achievement.ArcadeLevel240)] = 2;
			p[nameof(Achievement.ArcadeLevel360)] = 1;
		});
		string show = GameRun.Steps(game.Play("tap TabEndless", "wait 1", "tap EndlessWindowButton", "wait 2", "show"))[4];
		Assert.Contains("AchievementArcadeLevel10/Star [stars/1]", show);
		Assert.Contains("AchievementArcadeLevel60/Star [stars/0]", show);
		Assert.Contains("AchievementArcadeLevel240/Star [stars/0]", show);
		Assert.Contains("AchievementArcadeLevel360/Star [stars/1]", show);
	}
}
