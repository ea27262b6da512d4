/*
 * Holds the game's tuning tables and mutable global state as static fields, so every script reads
 * and writes the same values without an instance. The per-level tables have fifteen entries and
 * are indexed by currentLevel. The weapon power, unlock and price tables have eleven entries
 * indexed by weapon number. EnemyAI reads the level tables when it wakes or is reset, checks the
 * level flags on each step and raises enemyDiedCouter on every death. getMissionText turns the
 * mode flags and currentLevel into the briefing line.
 */
using UnityEngine;

/// <summary>
/// Shared static state read and written directly by the scene scripts. GamePlay_Script.Awake resets
/// the level flags and the kill count when a level starts.
/// </summary>
public class Constants
{
    
    // palyer weapon power
    public static int[] playerWeaponPower = new int[] { 5, 10, 12,  15, 17,  20 , 25, 30, 35, 40 , 50};
    // how much weapon status is open purchase
    public static bool[] playerWeaponStatus = new bool[]{true, false, false, false, false, false, false, false, false, false, false};
    // weapon prices for buying
    public static int[] playerWeaponPrices = new int[] { 0, 1500, 5000, 30000, 90000, 150000, 150, 500, 3000, 9000, 15000 };
    // enemies weapon power - level wise
    public static int[] enemyWeaponPowerPerLevel = new int[] { 5, 6, 7, 10, 11, 12, 15, 16, 17, 20, 22, 22, 25, 25, 30 };
    // enemies health - level wise
    public static int[] enemyHealthPerLevel = new int[] { 15, 15, 20, 20, 30, 30, 35, 35, 50, 50, 55, 55, 60, 60, 70 };
    // Player helath - level wise
    public static int[] playerHealthPerLevel = new int[] { 60, 60, 80, 80, 80, 90, 90, 90, 100, 100, 120, 120, 140, 140, 150 };

    //Current Player Weapon
    public static int currentWeapon = 0;
    /// <summary>
    /// Index into every per-level table, so it must stay in 0..14; for example, level 2 gives
    /// enemies 20 health and 7 weapon power and the companion 80 health.
    /// </summary>
    public static int currentLevel = 0;
    /// <summary>
    /// Raised by EnemyAI each time any instance dies, including the companion; it is shown on the
    /// kill counter and multiplied into the kill cash text.
    /// </summary>
    public static int enemyDiedCouter = 0;

    /// <summary>
    /// EnemyAI sets the failed flag and clears the playing flag once a dead companion has been
    /// removed from the scene.
    /// </summary>
    public static bool Level_Failed_State = false;
    public static bool Level_Completed_State = false;
    public static bool Level_Paused_State = false;
    public static bool Level_Home_State = false;
    /// <summary>
    /// EnemyAI's FixedUpdate runs only while this is true and paused is false, while its Update
    /// checks only this flag.
    /// </summary>
    public static bool Level_Playing_State = false;

    /// <summary>
    /// Free play wins over every other mode in getMissionText, and Free_Police_Mode then chooses
    /// between the two survival lines. EnemyAI also divides the kill cash by five in free play.
    /// </summary>
    public static bool Free_Play_Mode = false;
    public static bool Free_Police_Mode = false;
    public static bool Free_Prison_Mode = false;

    /// <summary>
    /// Checked only when free play is off, and police takes precedence over prison when both are
    /// set.
    /// </summary>
    public static bool Police_Mode = false;
    public static bool Prison_Mode = false;

    public static bool isVisitGame = false;

    public static int FeedBackDialogCounter = 1;
    public static int CoinsInHand = 0;
    public static int CashInHand = 0;
    public static int Exprience = 0;
    public static int ExprienceLevel = 0;
    public static int[] ExprienceBase = new int[] { 5, 7, 11, 13, 17, 23, 29, 31, 37, 43, 50 };

    /// <summary>
    /// Cash per kill: with 4 kills the kill cash label reads 400, or 80 in free play, where the
    /// product is divided by 5.
    /// </summary>
    public static int LevelBonus = 100;
    public static int DefaultCashInHand = 450;
    /// <summary>
    /// Matches the fifteen entries in each per-level table and each mission table.
    /// </summary>
    public static int TotalLevelInEachEpisode = 15;
    
    //===================== Prduct Pakages For IAB (Inapp Billing) ============================

    //Current Package purchased
    public static int CurrentInAppPackage = 0;
    //Current InApp pakage rewards
    public static int[] inAppPackagesRewards = new int[] { 0, 300, 700, 1500, 3500, 10000, 2000, 6000, 15000, 50000, 100000 };
    /// <summary>
    /// Store product IDs: the first eleven pair by index with inAppPackagesRewards, where index 0
    /// rewards 0; the last three have no reward entry.
    /// </summary>
    public static string[] inAppPackages = new string[] {
        "android.test.purchased",
        "com.vg.prisonerbreakout.hardtime.coins300",
        "com.vg.prisonerbreakout.hardtime.coins700",
        "com.vg.prisonerbreakout.hardtime.coins1500",
        "com.vg.prisonerbreakout.hardtime.coins3500",
        "com.vg.prisonerbreakout.hardtime.coins10000",
        "com.vg.prisonerbreakout.hardtime.cash2000",
        "com.vg.prisonerbreakout.hardtime.cash6000",
        "com.vg.prisonerbreakout.hardtime.cash15000",
        "com.vg.prisonerbreakout.hardtime.cash50000",
        "com.vg.prisonerbreakout.hardtime.cash100000",
        // Special PAckages
        "com.vg.prisonerbreakout.hardtime.removeads",
        "com.vg.prisonerbreakout.hardtime.unlockallpolice",
        "com.vg.prisonerbreakout.hardtime.unlockallprison"
    };

    // Mission text for every game play mode
    public static string[] PoliceMission = new string[] {
        "Follow the Arrow! Kill all the gurads and moves toward the save place.",
        "Unlock Your friend from cell! Your friend unable to fight, So save your friend from guards.",
        "Place Bomb near the blocked Wall and escape with your friend. Finally moves toward the save area.",
        "Find key of your friend cell and escape wiht your friend and moves toward the save place.",
        "Here you have your friend with you. Save your friend and kill all the guards.",
        "Unlock Your friends from cell! Your friends unable to fight, So save yourself and friends from guards.",
        "Place Bomb near the blocked Wall and escape with your friend. Finally moves toward the save area.",
        "Find key of your friend cell and escape wiht your friend and moves toward the save place.",
        "Unlock Your friend from cell! Your friend unable to fight, So save your friend from guards.",
        "Kill all guards to live and get your freedom. Everyone going to kill you. Fight with all and kill them.",
        "Place Bomb near the blocked Wall and escape with your friend. Finally moves toward the save area.",
        "Here you have your friend with you. Save your friend and kill all the guards.",
        "Place Bomb near the blocked Wall and escape with your friend. Finally moves toward the save area.",
        "Kill all guards to live and get your freedom. Everyone going to kill you. Fight with all and kill them.",
        "Unlock Your friend from cell! Your friend unable to fight, So save your friend from guards."
    };
    /// <summary>
    /// Fifteen entries, indexed by currentLevel like PoliceMission.
    /// </summary>
    public static string[] PrisonMission = new string[] {
        "Follow the Arrow! Kill all the prisoners and moves toward the save place.",
        "Here you have your friend with you. Save your friend and kill all the prisoners.",
        "Unlock Your friends from cell! Your friends unable to fight, So save yourself and friends from prisoners.",
        "Find key of your friend cell and escape wiht your friend and moves toward the save place.",
        "Place Bomb near the blocked Wall and escape with your friend. Finally moves toward the save area.",
        "Find key of your friend cell and place the bomb near the blocked wall for your second friend and escape wiht them.",
        "Here you have your friend with you. Save your friend and kill all the prisoners.",
        "Find key of your friends cell and escape wiht yours friends and moves toward the save place.",
        "Unlock Your friends from cell! Your friends unable to fight, So save yourself and friends from prisoners.",
        "Kill all prisoners to live and get your freedom. Everyone going to kill you. Fight with all and kill them.",
        "Here you have your friend with you. Save your friend and kill all the prisoners.",
        "Here you have your friend with you. Save your friend and kill all the prisoners.",
        "Place Bomb near the blocked Wall and escape with your friend. Finally moves toward the save area.",
        "Unlock Your friends from cell! Your friends unable to fight, So save yourself and friends from prisoners.",
        "Kill all prisoners to live and get your freedom. Everyone going to kill you. Fight with all and kill them."
    };

    /// <summary>
    /// Returns the briefing text by checking free play first, then police, then prison, and falls
    /// back to a general line when no mode flag is set. For example, Police_Mode with currentLevel
    /// 3 returns the fourth police entry. The mission arrays are indexed with no range check, so
    /// currentLevel must be below fifteen.
    /// </summary>
    public static string getMissionText()
    {
        string missionText;
        if (Constants.Free_Play_Mode)
        {
            if (Constants.Free_Police_Mode)
            {
                missionText = "SURVIVAL MODE Killing the guards is fun kill all the guards for your survival.";
            }
            else
            {
                missionText = "SURVIVAL MODE Killing the prisoners is fun kill all the prisoners for your survival.";
            }
        }
        else
        {
            if (Constants.Police_Mode)
            {
                missionText = Constants.PoliceMission[Constants.currentLevel];
            }
            else
            {
                if (Constants.Prison_Mode)
                {
                    missionText = Constants.PrisonMission[Constants.currentLevel];
                }
                else
                {
                    missionText = "Killing the guards/prisoners is fun kill all the guards/prisoners for your survival.";
                }
            }
        }
        return missionText;
    }
}
