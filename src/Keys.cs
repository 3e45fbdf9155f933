/// <summary>
/// Holds the string names under which game state is stored, as public static fields, so any class
/// can refer to one value instead of repeating the text. The only use shown is RateDialog saving
/// the chosen star count with PlayerPrefs under KEY_RATESTARS. The fields are neither const nor
/// readonly, so any code can reassign them at runtime, and every later read or write then goes to
/// the new name. Changing a value here makes data already saved under the old text unreachable
/// through that key.
/// </summary>
public class Keys
{
    // keys
    public static string KEY_WIN = "win";
    public static string KEY_LASTLEVEL = "lastlvl";
    public static string KEY_PLAYING_LEVEL = "pllvl";
    public static string KEY_ENDLESS_SCORE = "arcscr";
    public static string KEY_ARCADE_MODE = "arcmod";
    public static string KEY_BONUS_MODE = "bnsmod";
    public static string KEY_LEVEL_PATH = "bnspth";
    /// <summary>
    /// RateDialog writes the star count here with PlayerPrefs.SetInt when OK is pressed, so the
    /// stored int ranges from 0 up to the number of star buttons, five in that dialog.
    /// </summary>
    public static string KEY_RATESTARS = "rtstrs";
    public static string KEY_SOCIALLOGGED = "kscialg";

    public static string KEY_ENDLESSANIM = "kendlanim";
    public static string KEY_MULTIPLAYERANIM = "kmulanim";

    public static string KEY_SAVEVERSION = "keverzin";

    public static string KEY_NOT_BONUS = "kenotbns";
    public static string KEY_NOT_ARCADE = "kenotacr";
    public static string KEY_NOT_ENDLESS = "kenotend";

    /* DataController keys */
    public static string KEY_VERSION = "SaveVersion";

    public static string KEY_PLAYER_NAME = "Player.Name";
    public static string KEY_PLAYER_AVATAR = "Player.Avatar";

    public static string KEY_PLAYER_ELO = "Player.Elo";
    public static string KEY_PLAYER_TUTORIAL = "Player.Tutorial";

    public static string KEY_COINS_VALUE = "Player.Coins";

    public static string KEY_DARK_THEME_PURCHASED = "Player.DarkThemePurchased";
    public static string KEY_DARK_THEME_ENABLED = "Player.DarkThemeEnabled";

    public static string KEY_SHOP_LAST_LUCKY_WHEEL_ROTATION_TIME = "Player.LastLuckyWheelRotation";
    public static string KEY_SHOP_LAST_LUCKY_WHEEL_NOTIFICATION_TIME = "Player.LastLuckyWheelNotificationTime";

    public static string KEY_SPECIAL_OFFER_NOTIFICATIONS_GENERATED = "Player.SpecialOfferNotifications";

    public static string KEY_SPECIAL_OFFER_INIT_TIME = "Player.SpecialOfferInitTime";
    /// <summary>
    /// The four numbered offer flags and the night variant are separate fields rather than an
    /// array, so code that picks one by number has to map to these names itself.
    /// </summary>
    public static string KEY_SPECIAL_OFFER_1_PASSED = "Player.SpecialOffer1Passed";
    public static string KEY_SPECIAL_OFFER_2_PASSED = "Player.SpecialOffer2Passed";
    public static string KEY_SPECIAL_OFFER_3_PASSED = "Player.SpecialOffer3Passed";
    public static string KEY_SPECIAL_OFFER_4_PASSED = "Player.SpecialOffer4Passed";
    public static string KEY_SPECIAL_OFFER_NIGHT_PASSED = "Player.SpecialOfferNightPassed";

    public static string KEY_SPECIAL_OFFER_PURCHASED = "Player.SpecialOfferPurchased";
    public static string KEY_SPECIAL_OFFER_CURRENT_START_TIME = "Player.SpecialOfferStartTime";
    
    public static string KEY_NOFITICATIONS_ENABLED = "Player.NotificationsEnabled";

    public static string KEY_TRY_NIGHT_THEME_PASSED = "Player.TryNightThemePassed";
    public static string KEY_TRY_NIGHT_THEME_START_TIME = "Player.TryNightThemeStartTime";
    public static string KEY_TRY_NIGHT_THEME_IN_PROGRESS = "Player.TryNightThemeInProgress";
    
    public static string KEY_LIVES_COUNT = "Player.CurrentLivesCount";
    public static string KEY_LIVES_START_TIME = "Player.CurrentLivesStartTime";
    public static string KEY_UNLIMITED_LIVES_START_TIME = "Player.UnlimitedLivesStartTime";
    public static string KEY_LIVES_LAST_ARCADE_LEVEL = "Player.LastArcadeLevel";

    public static string KEY_SELECTED_PIN_ID = "Player.SelectedPinID";
    public static string KEY_NORMAL_PINS_UNLOCK_STATE = "Player.NormalPinsUnlockState";
    public static string KEY_SPECIAL_PINS_UNLOCK_STATE = "Player.SpecialPinsUnlockState";

    public static string KEY_SPECIAL_PINS_THROW = "Player.SpecialPinsThrow";
    public static string KEY_SPECIAL_FAIL_COUNT = "Player.SpecialFailCount";
    public static string KEY_SPECIAL_LUCKY_SPINS = "Player.SpecialLuckySpins";
    public static string KEY_SPECIAL_COINS_COLLECTED = "Player.SpecialCoinsCollected";
    public static string KEY_SPECIAL_REVIVE_COUNT = "Player.SpecialReviveCount";
    public static string KEY_SPECIAL_FAIL_FIRST_BALL_COUNT = "Player.SpecialFailFirstBall";
    public static string KEY_SPECIAL_FAIL_LAST_BALL_COUNT = "Player.SpecialFailLastBall";
}
