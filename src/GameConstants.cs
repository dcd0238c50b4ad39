/*
 * Holds game-wide tuning values as public static fields that start at their initializers and are
 * overwritten by SetValue, which receives a key and a text value, picks the matching field through
 * a switch on the private key constants, and parses the text into it. Percent-style keys are
 * divided by 100 and stamina rates by 1000 before storing, so readers get fractions and per-second
 * rates rather than the raw numbers. Keys that match no case are ignored. Other code reads the
 * fields directly, so anything read before the matching key arrives sees the initializer value.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameConstants {

	/// <summary>
	/// Key whose value is stored as-is, with no parsing, so any text is accepted.
	/// </summary>
	private const string DEFAULT_EMBLEM = "defaultEmblem";

	private const string DEMO_TEAM_A	= "demoTeamA";
	private const string DEMO_TEAM_B	= "demoTeamB";

	/// <summary>
	/// Stays string.Empty until SetValue receives the emblem key.
	/// </summary>
	static public string defaultEmblem	= string.Empty;

	const string EXHIBITION_LOSE_XP		= "exhibitionLoseXP";
	const string EXHIBITION_WIN_XP		= "exhibitionWinXP";
	const string EXHIBITION_TIE_XP		= "exhibitionTieXP";
	/// <summary>
	/// XP values for exhibition results; all three remain 0 until their keys are applied.
	/// </summary>
	static public int exhibitionLoseXP	= 0;
	static public int exhibitionWinXP	= 0;
	static public int exhibitionTieXP	= 0;

	const string XP_BOOST_CHARGE_TIME	= "xpBoostChargeTime"; // seconds
	const string XP_BOOST_MODIFIER		= "xpBoostModifier"; // 0%+ 
	static public int xpBoostChargeTime	= 0;
	/// <summary>
	/// Stored as the raw integer, unlike the upgrade modifiers below, which SetValue divides by
	/// 100.
	/// </summary>
	static public int xpBoostModifier	= 0;

	const string MAX_XP_BOOSTS			= "MaxXPBoosts";

	const string XP_BOOST_RECHARGE_PRICE	= "xpBoostRechargePrice";
	/// <summary>
	/// Set by the MaxXPBoosts key, whose text differs in case from the other keys; the switch
	/// compares exactly, so only that spelling matches.
	/// </summary>
	static public int maxXPBoosts			= 0;

	static public int xpBoostRechargePrice		= 0;
    /// <summary>
    /// Holds fractions: a value of "150" is stored as 1.5. SetValue fills only COMMON, RARE, EPIC
    /// and LEGENDARY here, so reading another quality with the indexer throws KeyNotFoundException
    /// unless something else adds it.
    /// </summary>
    static public Dictionary<PlayerQuality, float> qualityXpModifierDict = new Dictionary<PlayerQuality, float>();

    const string UPGRADE_XP_MODIFIER_COMMON = "upgradeXPModifier_Common";

    const string UPGRADE_XP_MODIFIER_RARE = "upgradeXPModifier_Rare";

    const string UPGRADE_XP_MODIFIER_EPIC = "upgradeXPModifier_Epic";

    const string UPGRADE_XP_MODIFIER_LEGENDARY = "upgradeXPModifier_Legendary";

    const string UPGRADE_XP_BASE_COMMON = "upgradeXPBase_Common";

    const string UPGRADE_XP_BASE_RARE = "upgradeXPBase_Rare";

    const string UPGRADE_XP_BASE_EPIC = "upgradeXPBase_Epic";

    const string UPGRADE_XP_BASE_LEGENDARY = "upgradeXPBase_Legendary";

    const string REPEATED_XP_BONUS_COMMON = "repeatedXPBonus_Common";

    const string REPEATED_XP_BONUS_RARE = "repeatedXPBonus_Rare";

    const string REPEATED_XP_BONUS_EPIC = "repeatedXPBonus_Epic";

    const string REPEATED_XP_BONUS_LEGENDARY = "repeatedXPBonus_Legendary";

    const string REPEATED_XP_BONUS_MYTHICAL = "repeatedXPBonus_Mythical";

    /// <summary>
    /// Integer base XP per quality, filled for the same four qualities as the modifier dictionary.
    /// </summary>
    static public Dictionary<PlayerQuality, int> qualityXpBaseDict = new Dictionary<PlayerQuality, int>();

    /// <summary>
    /// Unlike the two dictionaries above, this one also gets a MYTHICAL entry, so it can hold five
    /// qualities.
    /// </summary>
    static public Dictionary<PlayerQuality, int> repeatedXPBonusDict = new Dictionary<PlayerQuality, int>();

    const string PLAYER_PROPS_BASE_MODIFIER = "playerPropsBaseModifier";

    /// <summary>
    /// Stored as a fraction: "25" becomes 0.25.
    /// </summary>
    static public float playerPropsBaseModifier = 0;


    const string MIN_TIME_BETWEEN_REWARDS = "minTimeBetweenRewards";

    const string MAX_TIME_BETWEEN_REWARDS = "maxTimeBetweenRewards";

    const string MAX_REWARDS_NUMBER = "maxRewardsNumber";

    /// <summary>
    /// Each bound is set by its own key, so nothing here keeps the minimum at or below the maximum;
    /// that depends on the incoming data.
    /// </summary>
    static public int minTimeBetweenRewards = 0;

    static public int maxTimeBetweenRewards = 0;

    static public int maxRewardsNumber = 0;

    /// <summary>
    /// Layout adjustments meant to be applied when IsIPhoneX returns true.
    /// </summary>
    public const float IPHONE_X_MARGIN = 50f;
    public const float IPHONE_X_PLAYER_PORTRAIT_SCALE = 0.8f;

    public static bool IsIPhoneX()
    {
        // Matches only this exact resolution with width as the shorter side, so the same device
        // reporting a rotated resolution, 2436 by 1125, returns false.
        return Screen.width == 1125 && Screen.height == 2436;
    }

    public const int MAX_DIFFICULTY_LEVEL = 3;

    /*********** New Stamina System VARS ***********/
    const string MIN_STAMINA_SPRINT_DEC_PER_SEC = "MinStaminaSprintDecPerSecond";
    const string MAX_STAMINA_SPRINT_DEC_PER_SEC = "MaxStaminaSprintDecPerSecond";
    const string MIN_STAMINA_RUN_DEC_PER_SEC = "MinStaminaRunDecPerSecond";
    const string MAX_STAMINA_RUN_DEC_PER_SEC = "MaxStaminaRunDecPerSecond";
    const string MIN_STAMINA_INC_PER_SEC = "MinStaminaIncPerSecond";
    const string MAX_STAMINA_INC_PER_SEC = "MaxStaminaIncPerSecond";
    const string MIN_STAMINA_MATCH_DEC_PER_SEC = "MinStaminaMatchDecPerSecond";
    const string MAX_STAMINA_MATCH_DEC_PER_SEC = "MaxStaminaMatchDecPerSecond";
    

    /// <summary>
    /// All eight rates are stored in thousandths: "1500" becomes 1.5. They are parsed with
    /// int.Parse, so text with a decimal point throws instead of being read.
    /// </summary>
    static public float MinStaminaSprintDecPerSecond = 0;
    static public float MaxStaminaSprintDecPerSecond = 0;
    static public float MinStaminaRunDecPerSecond = 0;
    static public float MaxStaminaRunDecPerSecond = 0;
    static public float MinStaminaIncPerSecond = 0;
    static public float MaxStaminaIncPerSecond = 0;
    static public float MinStaminaMatchDecPerSecond = 0;
    static public float MaxStaminaMatchDecPerSecond = 0;
    /*********** New Stamina System VARS ***********/

    /*********** New Injuries System VARS ***********/
    const string PLAYER_IS_INJURED_PROBABILITY = "PlayerIsInjuredProbability";
    const string MAXIMUM_PLAYERS_INJURED_IN_MATCH = "MaximumPlayersInjuredInMatch";
    const string RECOVER_FULL_STAMINA_IN_SECONDS = "RecoverFullStaminaInSeconds";

    /// <summary>
    /// Defaults of 20 and 3 apply until the keys arrive; incoming values are clamped, the
    /// probability to 0–100 and the count to 0–20.
    /// </summary>
    static public int PlayerIsInjuredProbability = 20;
    static public int MaximumPlayersInjuredInMatch = 3;
    static public int recoverFullStaminaInSeconds = 0;

    /// <summary>
    /// No key maps to this flag, so SetValue never changes it.
    /// </summary>
    static public bool SubstitutionsOnCup = true;
    /*********** New Injuries System VARS ***********/

    const string TRAINING_SLOT_TIME_1 = "TrainingSlotTime_1";
    const string TRAINING_SLOT_BASE_XP_1 = "TrainingSlotBaseXP_1";
    const string TRAINING_SLOT_TIME_2 = "TrainingSlotTime_2";
    const string TRAINING_SLOT_BASE_XP_2 = "TrainingSlotBaseXP_2";
    const string TRAINING_SLOT_TIME_3 = "TrainingSlotTime_3";
    const string TRAINING_SLOT_BASE_XP_3 = "TrainingSlotBaseXP_3";
    const string TRAINING_COST = "TrainingCost";
    const string INSTANT_TRAINING_COST = "InstantTrainingCost";
    /// <summary>
    /// Three slots indexed 0 to 2, filled by the keys suffixed _1 to _3; unset slots stay 0.
    /// </summary>
    static public float[] TrainingSlotTime = new float[3];
    static public int[] TrainingSlotBaseXP = new int[3];
    static public int TrainingCost = 5;
    /// <summary>
    /// A fraction; the key carries a percentage, so "20" gives the 0.2 default.
    /// </summary>
    static public float InstantTrainingCost = 0.2f;

    const string XP_CAN_1 = "XPCan_1";
    const string XP_CAN_2 = "XPCan_2";
    const string XP_CAN_3 = "XPCan_3";
    /// <summary>
    /// Slot 0 to 2 comes from XPCan_1 to XPCan_3 respectively.
    /// </summary>
    static public int[] xpCanContent = new int[3];

    const string MAX_USER_LEVEL = "maxUserLevel";
    /// <summary>
    /// Default of 10 holds until the maxUserLevel key is applied.
    /// </summary>
    static public int maxUserLevel = 10;
	
	/// <summary>
	/// Applies one key/value pair. A missing or non-numeric value for a numeric key makes int.Parse
	/// or float.Parse throw, leaving the field unchanged. float.Parse uses the current culture, so
	/// a decimal separator that differs from the device locale can throw or misread.
	/// </summary>
	public static void SetValue(string code, string value)
	{
        // Matching is exact and case-sensitive against the constants; with no default case an
        // unknown or misspelled key silently does nothing.
        switch (code)
        {
            case GameConstants.DEFAULT_EMBLEM:
                GameConstants.defaultEmblem = value;
                break;
            case GameConstants.EXHIBITION_LOSE_XP:
                GameConstants.exhibitionLoseXP = int.Parse(value);
                break;
            case GameConstants.EXHIBITION_WIN_XP:
                GameConstants.exhibitionWinXP = int.Parse(value);
                break;
            case GameConstants.EXHIBITION_TIE_XP:
                GameConstants.exhibitionTieXP = int.Parse(value);
                break;
            case GameConstants.XP_BOOST_CHARGE_TIME:
                GameConstants.xpBoostChargeTime = int.Parse(value);
                break;
            case GameConstants.XP_BOOST_MODIFIER:
                GameConstants.xpBoostModifier = int.Parse(value);
                break;
            case GameConstants.MAX_XP_BOOSTS:
                GameConstants.maxXPBoosts = int.Parse(value);
                break;
            case GameConstants.XP_BOOST_RECHARGE_PRICE:
                GameConstants.xpBoostRechargePrice = int.Parse(value);
                break;
            case GameConstants.UPGRADE_XP_MODIFIER_COMMON:
                // Example: "120" parses to 120f and is stored as 1.2 for COMMON. The indexer adds
                // the entry on first set and replaces it on later ones.
                qualityXpModifierDict[PlayerQuality.COMMON] = float.Parse(value) / 100;
                break;
            case GameConstants.UPGRADE_XP_MODIFIER_RARE:
                qualityXpModifierDict[PlayerQuality.RARE] = float.Parse(value) / 100;
                break;
            case GameConstants.UPGRADE_XP_MODIFIER_EPIC:
                qualityXpModifierDict[PlayerQuality.EPIC] = float.Parse(value) / 100;
                break;
            case GameConstants.UPGRADE_XP_MODIFIER_LEGENDARY:
                qualityXpModifierDict[PlayerQuality.LEGENDARY] = float.Parse(value) / 100;
                break;
            case GameConstants.UPGRADE_XP_BASE_COMMON:
                qualityXpBaseDict[PlayerQuality.COMMON] = int.Parse(value);
                break;
            case GameConstants.UPGRADE_XP_BASE_RARE:
                qualityXpBaseDict[PlayerQuality.RARE] = int.Parse(value);
                break;
            case GameConstants.UPGRADE_XP_BASE_EPIC:
                qualityXpBaseDict[PlayerQuality.EPIC] = int.Parse(value);
                break;
            case GameConstants.UPGRADE_XP_BASE_LEGENDARY:
                qualityXpBaseDict[PlayerQuality.LEGENDARY] = int.Parse(value);
                break;
            case GameConstants.REPEATED_XP_BONUS_COMMON:
                // Repeating a key overwrites the entry, so only the last value sent for a quality
                // survives.
                repeatedXPBonusDict[PlayerQuality.COMMON] = int.Parse(value);
                break;
            case GameConstants.REPEATED_XP_BONUS_RARE:
                repeatedXPBonusDict[PlayerQuality.RARE] = int.Parse(value);
                break;
            case GameConstants.REPEATED_XP_BONUS_EPIC:
                repeatedXPBonusDict[PlayerQuality.EPIC] = int.Parse(value);
                break;
            case GameConstants.REPEATED_XP_BONUS_LEGENDARY:
                repeatedXPBonusDict[PlayerQuality.LEGENDARY] = int.Parse(value);
                break;
            case GameConstants.REPEATED_XP_BONUS_MYTHICAL:
                repeatedXPBonusDict[PlayerQuality.MYTHICAL] = int.Parse(value);
                break;
            case GameConstants.PLAYER_PROPS_BASE_MODIFIER:
                // Same percent-to-fraction conversion as the quality modifiers.
                GameConstants.playerPropsBaseModifier = float.Parse(value) / 100;
                break;
            case GameConstants.MIN_TIME_BETWEEN_REWARDS:
                GameConstants.minTimeBetweenRewards = int.Parse(value);
                break;
            case GameConstants.MAX_TIME_BETWEEN_REWARDS:
                GameConstants.maxTimeBetweenRewards = int.Parse(value);
                break;
            case GameConstants.MAX_REWARDS_NUMBER:
                GameConstants.maxRewardsNumber = int.Parse(value);
                break;
            /*********** New Stamina System vars ***********/
            case GameConstants.MIN_STAMINA_SPRINT_DEC_PER_SEC:
                // Dividing by 1000.0f keeps the result a float; "250" yields 0.25 rather than 0
                // from integer division.
                GameConstants.MinStaminaSprintDecPerSecond = int.Parse(value) / 1000.0f;
                break;
            case GameConstants.MAX_STAMINA_SPRINT_DEC_PER_SEC:
                GameConstants.MaxStaminaSprintDecPerSecond = int.Parse(value) / 1000.0f;
                break;
            case GameConstants.MIN_STAMINA_RUN_DEC_PER_SEC:
                GameConstants.MinStaminaRunDecPerSecond = int.Parse(value) / 1000.0f;
                break;
            case GameConstants.MAX_STAMINA_RUN_DEC_PER_SEC:
                GameConstants.MaxStaminaRunDecPerSecond = int.Parse(value) / 1000.0f;
                break;
            case GameConstants.MIN_STAMINA_INC_PER_SEC:
                GameConstants.MinStaminaIncPerSecond = int.Parse(value) / 1000.0f;
                break;
            case GameConstants.MAX_STAMINA_INC_PER_SEC:
                GameConstants.MaxStaminaIncPerSecond = int.Parse(value) / 1000.0f;
                break;
            case GameConstants.MIN_STAMINA_MATCH_DEC_PER_SEC:
                GameConstants.MinStaminaMatchDecPerSecond = int.Parse(value) / 1000.0f;
                break;
            case GameConstants.MAX_STAMINA_MATCH_DEC_PER_SEC:
                GameConstants.MaxStaminaMatchDecPerSecond = int.Parse(value) / 1000.0f;
                break;
            /*********** New Injuries System ***********/
            case GameConstants.PLAYER_IS_INJURED_PROBABILITY:
                // Clamp bounds the result: "150" stores 100, "-5" stores 0.
                GameConstants.PlayerIsInjuredProbability = Mathf.Clamp(int.Parse(value), 0, 100);
                break;
            case GameConstants.MAXIMUM_PLAYERS_INJURED_IN_MATCH:
                // Caps the injured count at 20 whatever the key carries.
                GameConstants.MaximumPlayersInjuredInMatch = Mathf.Clamp(int.Parse(value), 0, 20);
                break;
            case GameConstants.RECOVER_FULL_STAMINA_IN_SECONDS:
                // Stored in seconds as given, with no scaling or clamping.
                GameConstants.recoverFullStaminaInSeconds = int.Parse(value);
                break;
            /*********** New Training System vars ***********/
            case GameConstants.TRAINING_SLOT_TIME_1:
                // Training slot times accept fractional text, unlike the integer XP values beside
                // them.
                TrainingSlotTime[0] = float.Parse(value);
                break;
            case GameConstants.TRAINING_SLOT_BASE_XP_1:
                TrainingSlotBaseXP[0] = int.Parse(value);
                break;
            case GameConstants.TRAINING_SLOT_TIME_2:
                TrainingSlotTime[1] = float.Parse(value);
                break;
            case GameConstants.TRAINING_SLOT_BASE_XP_2:
                TrainingSlotBaseXP[1] = int.Parse(value);
                break;
            case GameConstants.TRAINING_SLOT_TIME_3:
                TrainingSlotTime[2] = float.Parse(value);
                break;
            case GameConstants.TRAINING_SLOT_BASE_XP_3:
                TrainingSlotBaseXP[2] = int.Parse(value);
                break;
            case GameConstants.TRAINING_COST:
                TrainingCost = int.Parse(value);
                break;
            case GameConstants.INSTANT_TRAINING_COST:
                // Percent to fraction: "35" becomes 0.35.
                InstantTrainingCost = float.Parse(value) / 100;
                break;
            /*********** New XP Can System vars ***********/
            case GameConstants.XP_CAN_1:
                xpCanContent[0] = int.Parse(value);
                break;
            case GameConstants.XP_CAN_2:
                xpCanContent[1] = int.Parse(value);
                break;
            case GameConstants.XP_CAN_3:
                xpCanContent[2] = int.Parse(value);
                break;
            /******************* New Level System ************************/
            case GameConstants.MAX_USER_LEVEL:
                // Replaces the default of 10; no clamping is applied.
                GameConstants.maxUserLevel = int.Parse(value);
                break;

        }

    }
}
