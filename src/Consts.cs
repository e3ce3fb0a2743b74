/*
 * Holds game-wide tuning values, scene positions, prefab and resource names, and service keys as
 * static members of one class with no methods. Members marked const or static readonly cannot be
 * changed after the type is initialised. The other statics, including DEBUG_MODE and every Vector3
 * position, are plain fields that any code can reassign at runtime.
 */
using UnityEngine;

public class Consts
{
    public static bool DEBUG_MODE = true;
    public const string LEADERBOARDID = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// AppManAPI writes this value under its install key in PlayerPrefs, but only the key's
    /// presence is ever read back, so the number does not affect that check.
    /// </summary>
    public const int REWARDS_AMOUNT = 7;
    /// <summary>
    /// The trailing slash lets a name be appended directly, as in ITEM_AVATARS_PATH + name.
    /// </summary>
    public const string ITEM_AVATARS_PATH = "ItemAvatars/";

    public static readonly float OPTIMAL_FIELD_PERCENT = 8;
    public static readonly float WORST_FIELD_PERCENT = 15;

    public static readonly int OPTIMALS_TO_FINAL_COMBO = 25;
    public static readonly float COMBO_BONUS_FACTOR = 0.4f;
    public static readonly float SLOW_BAR_DELAY_SEC = 5;
    public static readonly float SLOW_BAR_FACTOR = 0.65f;
    public static readonly float SLOW_CLOCK_FACTOR = 0.6f;
    public static readonly float GOLD_MULTIPLIER_FACTOR = 2;
    public static readonly float HIT_STONE_DAMAGE_FACTOR = 0.5f;
    public static readonly float SLOW_CLOCK_DELAY_SEC = 10f;
    public static readonly float DEFAULT_TIMER = 20f;
    public static readonly int REWARD_FOR_INVITE = 45;

    public static Vector3 PLAYER_INIT_POSITION = new Vector3(-5.55f, -2.5f, 0);
    public static Vector3 PLAYER_FIGHTING_POSITION = new Vector3(-1, -2.5f, 0);
    public static Vector3 PLAYER_SPECIAL_FLOAT_POSITION = new Vector3(-1, -1.6f, 0);
    /// <summary>
    /// Same x as PLAYER_FIGHTING_POSITION (-1); only y changes, to 2000.
    /// </summary>
    public static Vector3 PLAYER_FLY_POSITION = new Vector3(-1, 2000, 0);

    public static Vector3 MASTER_INIT_POSITION = new Vector3(-6.7f, -2.85f, 0);
    public static Vector3 MASTER_FIGHTING_POSITION = new Vector3(-0.5f, -2.5f, 0);

    public static Vector3 DUST_DEFAULT_POSITION = new Vector3(1, -1.5f, 0);

    public static string PLAYER_PREFAB = "Player";
    public static string STONE_PREFAB = "Stone";

    public static int SKIP_STONES_AMOUNT = 10;
    public static string UNITYADS_GAMEID = "YOUR_UNITYADS_GAME_ID";

    public static int STONES_TO_TAKEBREAK = 10;

    public static string FLURRY_APP_KEY_IOS = string.Empty;
    public static string FLURRY_APP_KEY_ANDROID = "YOUR_FLURRY_APP_KEY";

    public static float DEFAULT_STATE_TRANSITION_DELAY = 0.6f;
    public static string STORE_LIST_ITEM_VIEW_PREFAB_NAME = "ListPrefabs/ListItemView";
    public static float DEFAULT_COMBO_DURATION_SEC = 7;


    public static string APPMAN_API_KEY = "YOUR_APPMAN_API_KEY";



    public static float REVIVE_TIME = 10;
    public static float REVIVE_PRICE = 100;
    public static int FacebookFirstTimeReward = 500;

    public static string PurchasesJsonName = "PurchasesJasonName";
    public static string StonesJsonName = "StonesJsonName";
    public static string AchievementJsonName = "AchievementJsonName";

    public static float SPECIAL_HIT_TIME = 5;

}
