/*
 * Holds the game's fixed tuning values as static members: prices, rewards, unlock levels, life
 * limits and waiting periods. Every time span is a long count of milliseconds.
 */
using SimpleJSON;
using UnityEngine;


/*
* Class for all game constants and configuration
*/

public class GameConfig
{

    /// <summary>
    /// Four revive prices; unlike the constants below, this static array can be changed at runtime.
    /// </summary>
    public static int[] reviveCost = {100, 300, 500, 500};

    public const int ENDLESS_UNLOCK_LEVEL = 16;
    public const int ENDLESS_TUTORIAL_POINTS = 50;

    public const int MULTIPLAYER_UNLOCK_LEVEL = 25;

    public const int SKIP_VIDEOREWARD_STAGE1 = 10;
    public const int SKIP_VIDEOREWARD_STAGE2 = 15;
    public const int SKIP_VIDEOREWARD_STAGE3 = 20;

    /// <summary>
    /// 1000*60*60*24 = 86,400,000 ms, one day.
    /// </summary>
    public const long LUCKY_WHEEL_DELTA_TIME_MSEC = 1000*60*60*24L;
    public const long SPECIAL_OFFER_1_DELTA_TIME_MSEC = 1000*60*60*24L;
    /// <summary>
    /// 1000*60*10 = 600,000 ms, ten minutes.
    /// </summary>
    public const long SPECIAL_OFFER_2_DELTA_TIME_MSEC = 1000*60*10L;
    public const long SPECIAL_OFFER_3_DELTA_TIME_MSEC = 1000*60*10L;
    public const long SPECIAL_OFFER_4_DELTA_TIME_MSEC = 1000*60*60*24L;
    public const long SPECIAL_OFFER_5_DELTA_TIME_MSEC = 1000*60*15L;

    public const int REVIVE_FROM_LEVEL = 8;

    public const int FIRST_WIN_REWARD = 15;
    public const int NEXT_WIN_REWARD = 1;

    public const int VIDEO_AD_REWARD_WIN = 200;
    public const int VIDEO_AD_REWARD_LOSE = 100;

    public const int LEVEL_SKIP_PRICE_1 = 500;
    public const int LEVEL_SKIP_PRICE_2 = 350;

    public const int LEVEL_TRY_NIGHT_THEME = 7;
    public const long TRY_NIGHT_THEME_DELTA_TIME_MSEC = 1000*60*5L;

    public const int MAX_LIVES_COUNT = 15;
    /// <summary>
    /// 1000*60*15 = 900,000 ms, so one life regenerates every fifteen minutes.
    /// </summary>
    public const long LIVES_REGENERATION_DELTA_TIME_MSEC = 1000*60*15L;
    /// <summary>
    /// 86,400,000 is computed as an int and then multiplied by 3L, giving 259,200,000 ms, three
    /// days.
    /// </summary>
    public const long LIVES_UNLIMITED_DURATION = 1000*60*60*24*3L;
    public const int LIVES_FOR_COINS = 5;
    public const int LIVES_FOR_VIDEO = 2;
    public const int LIVES_FROM_LEVEL = 10;
}
