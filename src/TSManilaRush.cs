/*
 * Tracks sessions and per-run counters alongside a set of analytics event name constants, built on
 * TSPlugin. On Awake and whenever the app pauses, it compares today's date text with the last
 * session date stored in GameData. On the same day it counts another session. On a new day it logs
 * the previous day's session count and coins through the event computers, resets those counters,
 * stores the new date and lets the player invite again. It also zeroes the stored session time and
 * run count once any run was counted.
 */
using System;
using UnityEngine;
using Source.EventLogger;

/// <summary>
/// Tap storm manila rush.
/// </summary>
public class TSManilaRush : TSPlugin
{
    /// <summary>
    /// Event name constants; the numbered groups name consecutive value ranges such as 1-20, 21-40
    /// and so on.
    /// </summary>
    public const string NEW_SESSION = "New Session";
    public const string RUN_COMPLETE = "run-complete";
    public const string END_OF_DAY = "end-of-day";
    public const string SESSION = "session";
    public const string PURCHASE_DOUBLE_JUMP = "purchase-double-jump";
    public const string PURCHASE_SLO_MO = "purchase-slo-mo";
    public const string PURCHASE_POWER_UP_EXTENDER = "purchase-powerup-extender";
    public const string PURCHASE_SCORING_MACHINE = "purchase-scoring-machine";
    public const string PURCHASE_HEADSTART = "purchase-headstart";
    public const string PURCHASE_HEART = "purchase-heart";
    public const string PURCHASE_MULTIPLIER_BOOST = "purchase-multiplier-boost";
    /// <summary>
    /// Ends in a dash, as do the other upgrade constants and the cause-of-death, character and
    /// costume constants below.
    /// </summary>
    public const string PURCHASE_ITEM_SPAWN_UPGRADE = "purchase-item-spawner-upgrade-";
    public const string PURCHASE_AGILA_UPGRADE = "purchase-agila-upgrade-";
    public const string PURCHASE_SCORE_BOOSTER_UPGRADE = "purchase-2x-upgrade-";
    public const string PURCHASE_PIGGY_BANK_UPGRADE = "purchase-piggy-upgrade-";
    public const string PURCHASE_GRAVITY_SHOES_UPGRADE = "purchase-gravity-shoes-upgrade-";
    public const string PURCHASE_PREMIUM_PACKAGE = "purchase-premium-package";
    public const string PURCHASE_STANDARD_BUNDLE = "purchase-standard-bundle";
    public const string PURCHASE_SUPREME_PACKAGE = "purchase-supreme-package";
    public const string PURCHASE_MEGA_BUNDLE = "purchase-mega-bundle";
    public const string PURCHASE_SPECIAL_BUNDLE = "purchase-special-bundle";
    public const string TUTORIAL_PLAYED = "tutorial-played";
    public const string TIME_PER_RUN_1_20 = "time-per-run-1-20";
    public const string TIME_PER_RUN_21_40 = "time-per-run-21-40";
    public const string TIME_PER_RUN_41_60 = "time-per-run-41-60";
    public const string TIME_PER_RUN_61_80 = "time-per-run-61-80";
    public const string TIME_PER_RUN_81_100 = "time-per-run-81-100";
    public const string TIME_PER_RUN_101PP = "time-per-run-101pp";
    public const string DISTANCE_PER_RUN_1_20 = "distance-per-run-1-20";
    public const string DISTANCE_PER_RUN_21_40 = "distance-per-run-21-40";
    public const string DISTANCE_PER_RUN_41_60 = "distance-per-run-41-60";
    public const string DISTANCE_PER_RUN_61_80 = "distance-per-run-61-80";
    public const string DISTANCE_PER_RUN_81_100 = "distance-per-run-81-100";
    public const string DISTANCE_PER_RUN_101PP = "distance-per-run-101pp";
    public const string COINS_PER_RUN_1_100 = "coins-per-run-1-100";
    public const string COINS_PER_RUN_101_200 = "coins-per-run-101-200";
    public const string COINS_PER_RUN_201_300 = "coins-per-run-201-300";
    public const string COINS_PER_RUN_301_400 = "coins-per-run-301-400";
    public const string COINS_PER_RUN_401_500 = "coins-per-run-401-500";
    public const string COINS_PER_RUN_501PP = "coins-per-run-501pp";
    public const string DAY_COINS_PER_RUN_1_100 = "day-coins-per-run-1-100";
    public const string DAY_COINS_PER_RUN_101_200 = "day-coins-per-run-101-200";
    public const string DAY_COINS_PER_RUN_201_300 = "day-coins-per-run-201-300";
    public const string DAY_COINS_PER_RUN_301_400 = "day-coins-per-run-301-400";
    public const string DAY_COINS_PER_RUN_401_500 = "day-coins-per-run-401-500";
    public const string DAY_COINS_PER_RUN_501PP = "day-coins-per-run-501pp";

    public const string PICK_UP_AGILA = "pick-up-agila";
    public const string PICK_UP_BOOSTER = "pick-up-booster";
    public const string PICK_UP_PIGGY = "pick-up-piggy";
    public const string PICK_UP_GRAVITY_SHOES = "pick-up-gravity-shoes";

    public const string SESSIONS_PER_DAY_1 = "sessions-per-day-1";
    public const string SESSIONS_PER_DAY_2 = "sessions-per-day-2";
    public const string SESSIONS_PER_DAY_3 = "sessions-per-day-3";
    public const string SESSIONS_PER_DAY_4 = "sessions-per-day-4";
    public const string SESSIONS_PER_DAY_5PP = "sessions-per-day-5pp";

    public const string CAUSE_OF_DEATH = "cause-of-death-";
    public const string PURCHASE_CHARACTER = "purchase-character-";
    public const string PURCHASE_COSTUME = "purchase-costume-";

    public const string REVIVE = "revive";

    public const string EQUIP_DOUBLE_JUMP = "equip-double-jump";
    public const string EQUIP_SLO_MO = "equip-slo-mo";
    public const string EQUIP_POWERUP_EXTENDER = "equip-powerup-extender";
    public const string EQUIP_SCORING_MACHINE = "equip-scoring-machine";
    public const string EQUIP_NONE = "equip-none";

    /// <summary>
    /// These static counters are shared by all instances and reset in each Awake.
    /// </summary>
    public static float runTimer = 0;
    public static int runsPerSession = 0;
    public static int timePerSession = 0;
    /// <summary>
    /// Holds today's date as day/month/year with no zero padding. LastSessionDate is compared
    /// against this text.
    /// </summary>
    private static string currentDate = string.Empty;

    private void Awake()
    {
        // Runs TSPlugin's Awake before the counters are reset.
        base.Awake();
        runTimer = 0f;
        runsPerSession = 0;
        timePerSession = 0;

        LogEndOfDayEvent();
        LogPreviousSessionData();
    }

    private void LogPreviousSessionData()
    {
        GameData gameData = GameData.Instance;
        // Resets SessionTime and SessionRunCounter to zero, and only when at least one run was
        // counted.
        if (gameData.SessionRunCounter > 0)
        {
            gameData.SessionTime = 0;
            gameData.SessionRunCounter = 0;
        }
    }

    private void LogEndOfDayEvent()
    {
        currentDate = System.DateTime.Now.Day + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Year;

        GameData gameData = GameData.Instance;
        // A stored 0/0/0 means no session was recorded yet, so the first launch stamps today's
        // date before the comparison below.
        if (gameData.LastSessionDate == "0/0/0")
        {
            gameData.SetLastSessionDate(System.DateTime.Now.Day, System.DateTime.Now.Month, System.DateTime.Now.Year);
        }

        // This is a string comparison, so it matches only if SetLastSessionDate stores the same
        // unpadded day/month/year text.
        if (currentDate == gameData.LastSessionDate)
        {
            // Each pause also counts as a session here, since OnApplicationPause calls this method
            // too.
            ++gameData.SessionCount;
            ++gameData.SessionCountForInterstitial;
        }
        else
        {
            IResultEventComputer sessionEventLogger = new SessionDayEventComputer();
            // The previous day's totals are logged before they are reset. SessionCount becomes 1
            // because this launch or pause is the first of the new day.
            sessionEventLogger.LogEvent(gameData.SessionCount);

            IResultEventComputer coinEventLogger = new CoinDayEventComputer();
            coinEventLogger.LogEvent(gameData.CoinsPerDay);
            gameData.CoinsPerDay = 0;

            gameData.SetLastSessionDate(System.DateTime.Now.Day, System.DateTime.Now.Month, System.DateTime.Now.Year);
            gameData.SessionCount = 1;
            gameData.PlayerCanInviteAgain();
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // Only going into the background triggers the check; resuming does nothing.
        if (pause)
        {
            LogEndOfDayEvent();
            LogPreviousSessionData();
        }
        else
        {
        }
    }

    /// <summary>
    /// Example: "Gravity Shoes" becomes "gravity-shoes".
    /// </summary>
    public static string ConvertToKey(string value)
    {
        //Make all characters lower case and replace spaces with dashes
        string key = value.ToLower();
        key = key.Replace(" ", "-");
        return key;
    }
}
