/*
 * Applies earned prizes to the player's saved data. Each AddReward overload routes a prize type,
 * with an amount or id, to a currency change, an inventory list or booster pack handling. Match,
 * starter-pack and booster-pack contents are unpacked into the same calls. Initialize must run
 * first, because it caches the user data, the booster pack and ball managers, and fills the prefix
 * table used to strip string ids. String ids go through the string overload, which stores them
 * directly or strips and parses them and hands the integer to the numeric overload.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RewardsDataManager : Singleton<RewardsDataManager>
{
    private UserData userData;
    private UserDataManager userDataManager;
    private BoosterPackManager boosterPackManager;
    private BallManager ballManager;

	/// <summary>
	/// Maps each id-bearing prize type to the text its string ids carry; removing that text leaves
	/// the numeric id, e.g. "label12" becomes 12. It is filled in Initialize, and a lookup before
	/// that throws KeyNotFoundException.
	/// </summary>
	private Dictionary<PrizeItemType, string> stringIdExcessDict = new Dictionary<PrizeItemType, string>();

    #region Constructor & Converters
    public RewardsDataManager() { }

    // TYPE CONVERTERS
    public static BoosterPackType ConvertPrizeItemTypeToBoosterPackType(PrizeItemType type)
    {
        // Both BOOSTER_PACK_FREE and every non-pack prize type fall through to Free, so a Free
        // result does not tell the two apart.
        switch (type)
        {
            case PrizeItemType.BOOSTER_PACK_COMMON:
                return BoosterPackType.Common;
            case PrizeItemType.BOOSTER_PACK_BRONZE:
                return BoosterPackType.Bronze;
            case PrizeItemType.BOOSTER_PACK_SILVER:
                return BoosterPackType.Silver;
            case PrizeItemType.BOOSTER_PACK_GOLD:
                return BoosterPackType.Gold;
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
                return BoosterPackType.Platinum;
            case PrizeItemType.BOOSTER_PACK_INITIAL:
                return BoosterPackType.Initial;
            default:
                return BoosterPackType.Free;
        }
    }

    public static PrizeItemType ConvertBoosterPackTypeToPrizeItemType(BoosterPackType type)
    {
        // Reverses the conversion above for the pack types; any other value, such as None, maps to
        // NONE.
        switch (type)
        {
            case BoosterPackType.Common:
                return PrizeItemType.BOOSTER_PACK_COMMON;
            case BoosterPackType.Bronze:
                return PrizeItemType.BOOSTER_PACK_BRONZE;
            case BoosterPackType.Silver:
                return PrizeItemType.BOOSTER_PACK_SILVER;
            case BoosterPackType.Gold:
                return PrizeItemType.BOOSTER_PACK_GOLD;
            case BoosterPackType.Platinum:
                return PrizeItemType.BOOSTER_PACK_PLATINUM;
            case BoosterPackType.Initial:
                return PrizeItemType.BOOSTER_PACK_INITIAL;
            case BoosterPackType.Free:
                return PrizeItemType.BOOSTER_PACK_FREE;
            default:
                return PrizeItemType.NONE;
        }
    }
	#endregion

    #region Initialization
    /// <summary>
    /// Caches the managers and user data that the other instance methods use, so it has to run
    /// before any reward is added; the fields stay null until then.
    /// </summary>
    protected override void Initialize()
    {
        userDataManager = Singleton<UserDataManager>.Instance;
        userData = userDataManager.UserData;
        boosterPackManager = MonoBehaviorSingleton<BoosterPackManager>.Instance;
        ballManager = MonoBehaviorSingleton<BallManager>.Instance;

        // Only these five types are keyed; the emblem case of the string overload and the ball
        // handling in AddMatchRewards look up just these.
        stringIdExcessDict[PrizeItemType.LABEL_EMBLEM] = "label";
        stringIdExcessDict[PrizeItemType.SHAPE_EMBLEM] = "shape";
        stringIdExcessDict[PrizeItemType.DECORATION_EMBLEM] = "decoration";
        stringIdExcessDict[PrizeItemType.PATTERN_EMBLEM] = "pattern";
		stringIdExcessDict[PrizeItemType.BALL] = "ball";
	}
	#endregion

	#region Generic prize setter, for using masterlist ids as prizes.
	/// <summary>
	/// Numeric path: amountOrId is a count for currencies, XP boost and XP cans, and a master-list
	/// id for emblems and shirt patterns. Types with no case here, such as PLAYER or BALL, do
	/// nothing and must go through the string overload.
	/// </summary>
	public void AddReward(PrizeItemType prizeItemType, int amountOrId, RewardType rewardType = RewardType.GENERIC)
    {
        switch (prizeItemType)
        {
            case PrizeItemType.SKULLIES:
                userDataManager.ChangeSoftCurrency(amountOrId);
                break;
            case PrizeItemType.GEMS:
                userDataManager.ChangeHardCurrency(amountOrId);
                break;
            case PrizeItemType.XP_BOOST:
                userDataManager.ChangeXPBoost(amountOrId);
                break;
            case PrizeItemType.LABEL_EMBLEM:
                userData.labelEmblems.Add(amountOrId);
                break;
            case PrizeItemType.SHAPE_EMBLEM:
                userData.shapeEmblems.Add(amountOrId);
                break;
            case PrizeItemType.DECORATION_EMBLEM:
                userData.decorationEmblems.Add(amountOrId);
                break;
            case PrizeItemType.PATTERN_EMBLEM:
                userData.patternEmblems.Add(amountOrId);
                break;
            case PrizeItemType.PLAYER_SHIRT_PATTERN:
                userData.playerShirtPatterns.Add(amountOrId);
                break;
            case PrizeItemType.GK_SHIRT_PATTERN:
                userData.gkShirtPatterns.Add(amountOrId);
                break;
            case PrizeItemType.BOOSTER_PACK_COMMON:
            case PrizeItemType.BOOSTER_PACK_FREE:
            case PrizeItemType.BOOSTER_PACK_BRONZE:
            case PrizeItemType.BOOSTER_PACK_SILVER:
            case PrizeItemType.BOOSTER_PACK_GOLD:
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
            case PrizeItemType.BOOSTER_PACK_INITIAL:
                // One pack is granted whatever amountOrId is; DIALOG_REWARD parks it in a slot,
                // and any other reward type opens it immediately.
                AddBoosterPack(ConvertPrizeItemTypeToBoosterPackType(prizeItemType), rewardType == RewardType.DIALOG_REWARD);
                break;
            case PrizeItemType.XP_CAN_1:
                // The three can types map to indices 0, 1 and 2 of the XP can store.
                userDataManager.ChangeXPCan(0, amountOrId);
                break;
            case PrizeItemType.XP_CAN_2:
                userDataManager.ChangeXPCan(1, amountOrId);
                break;
            case PrizeItemType.XP_CAN_3:
                userDataManager.ChangeXPCan(2, amountOrId);
                break;
            case PrizeItemType.CHEAT_CONSOLE:
                Cheats.EnableCheats();
                break;
        }
    }

    /// <summary>
    /// A null or empty id selects the numeric overload with the default GENERIC reward type, so a
    /// booster pack reached this way is opened rather than slotted. A non-empty id ignores amount.
    /// </summary>
    public void AddReward(PrizeItemType prizeItemType, string id, int amount)
    {
        if (string.IsNullOrEmpty(id))
        {
            AddReward(prizeItemType, amount);
        }
        else
        {
            AddReward(prizeItemType, id);
        }
    }
	#endregion

	#region Generic prize setter fore using Ids, useful for things like getting all rewards from Match rewards.
	/// <summary>
	/// String path: players are stored by id, and balls are resolved to their numeric id through
	/// the ball manager. Emblem ids have their type text removed before the numeric overload adds
	/// them. Any other type must be plain digits, since Convert.ToInt32 throws a FormatException
	/// otherwise; it then goes to the numeric overload as GENERIC.
	/// </summary>
	public void AddReward(PrizeItemType prizeItemType, string amountOrId)
	{
		switch (prizeItemType)
		{
            case PrizeItemType.PLAYER:
                userData.AddPlayer(amountOrId);
                break;
            case PrizeItemType.LABEL_EMBLEM:
            case PrizeItemType.SHAPE_EMBLEM:
            case PrizeItemType.DECORATION_EMBLEM:
            case PrizeItemType.PATTERN_EMBLEM:
				// Replace removes every occurrence of the text, not only a leading one:
				// "decoration7" yields 7.
				int prizeId = System.Convert.ToInt32(amountOrId.Replace(stringIdExcessDict[prizeItemType], string.Empty));
				AddReward(prizeItemType, prizeId);
                break;
			case PrizeItemType.BALL:
				userData.balls.Add(ballManager.GetBallId(amountOrId));
                break;
			default:
				AddReward(prizeItemType, System.Convert.ToInt32(amountOrId));
				break;
		}
	}

    /// <summary>
    /// With forSlots the pack is only queued, and it is not added when the slots already hold
    /// MAX_BOOSTER_PACK_SLOTS packs. Otherwise the booster pack manager rolls the pack, it is
    /// recorded for missions and challenges, and its players, currencies, cans and cosmetics are
    /// granted.
    /// </summary>
    public void AddBoosterPack(BoosterPackType boosterPackType, bool forSlots = false)
    {
        if (forSlots)
        {
            if (userData.boosterPackSlots.Count < UserData.MAX_BOOSTER_PACK_SLOTS)
            {
                userData.boosterPackSlots.Add(boosterPackType);
            }
        }            
        else
        {
            BoosterPackContent content = boosterPackManager.OpenPack(boosterPackType);
            MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterBoosterPack(boosterPackType);

            BoosterPacksMasterList boosterPackMasterList = MasterList<BoosterPacksMasterList, BoosterPacksEntry>.Instance;
            PlayerLevelProgressMasterList playerLevelProgressMasterList = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance;

            // Players
            for (int i = 0; i < content.playerIdList.Count; i++)
            {
                PlayerPropertiesEntry propertiesEntry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(content.playerIdList[i]);
                // Player ids missing from the master list are skipped, and nothing is granted for
                // them.
                if (propertiesEntry == null) continue;

                PlayerDataProps playerDataProps = new PlayerDataProps(propertiesEntry.Id, propertiesEntry.appearanceId);

                // Get random Rnage of Abs XP
                int minAbsXP = boosterPackMasterList.GetMinAbsPlayerXPByType(boosterPackType, propertiesEntry.playerQuality);
                int maxAbsXP = boosterPackMasterList.GetMaxAbsPlayerXPByType(boosterPackType, propertiesEntry.playerQuality);

                // The integer overload of Random.Range excludes its upper bound, so maxAbsXP
                // itself is only rolled when it equals minAbsXP.
                int randomAbsXP = UnityEngine.Random.Range(minAbsXP, maxAbsXP);
                // XP is capped for the player's quality before the level is derived from it, so
                // the stored level matches the stored XP.
                randomAbsXP = playerLevelProgressMasterList.CapAbsXPByQuality(propertiesEntry.playerQuality, randomAbsXP);

                int randomLevel = playerLevelProgressMasterList.GetAbsLevelFromAbsXP(propertiesEntry.playerQuality, randomAbsXP);

                playerDataProps.SetUpgradeData(randomLevel, randomAbsXP);
                
                userData.AddPlayer(playerDataProps);
            }
            userDataManager.ChangeSoftAndHardCurrency(content.totalSoftCurrency, content.totalHardCurrency);
            userDataManager.ChangeXPBoost(content.totalEnergy);

            // Each flag grants a single can of that tier.
            if (content.xpCan1) userDataManager.ChangeXPCan(0, 1);
            if (content.xpCan2) userDataManager.ChangeXPCan(1, 1);
            if (content.xpCan3) userDataManager.ChangeXPCan(2, 1);

            // One of each cosmetic item is added from the content for every opened pack.
            userData.labelEmblems.Add(content.labelEmblem);
            userData.patternEmblems.Add(content.patternEmblem);
            userData.decorationEmblems.Add(content.decorationEmblem);
            userData.shapeEmblems.Add(content.shapeEmblem);
            userData.balls.Add(content.ball);
            userData.playerShirtPatterns.Add(content.playerShirtPattern);
            userData.gkShirtPatterns.Add(content.gkShirtPattern);
        }
	}

    /// <summary>
    /// A null reward is ignored, and currencies are added first. A player id unknown to the master
    /// list grants nothing. A pack type of Free means no pack; any other type is queued directly
    /// into the slot list. A ball id has its "ball" text removed and is parsed, e.g. "ball4" gives
    /// 4, and int.Parse throws if what is left is not a number.
    /// </summary>
    public void AddMatchRewards(MatchReward matchReward)
    {
        if (matchReward == null)
            return;
        
        userDataManager.ChangeSoftAndHardCurrency(matchReward.softCashAmount, matchReward.hardCashAmount);

        if (!string.IsNullOrEmpty(matchReward.playerId))
        {
            PlayerPropertiesEntry entry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(matchReward.playerId);
            if (entry != null)
                userData.AddPlayer(new PlayerDataProps(entry.Id, entry.appearanceId));
        }

        if (matchReward.boosterPackType != BoosterPackType.Free)
        {
            userData.boosterPackSlots.Add(matchReward.boosterPackType);
        }

        if (!string.IsNullOrEmpty(matchReward.ballId))
        {
            int ballEntryId = int.Parse(matchReward.ballId.Replace(stringIdExcessDict[PrizeItemType.BALL], string.Empty));
            userData.balls.Add(ballEntryId);
        }

        // NONE means no extra reward; any other type goes through the string overload, so its
        // value must fit that type's string form.
        if (matchReward.oneTimeRewardType != PrizeItemType.NONE)
        {
			AddReward(matchReward.oneTimeRewardType, matchReward.oneTimeRewardAmountOrId);            
        }
    }
    #endregion

    /// <summary>
    /// Currencies go through the numeric overload even when zero, while player and ball are granted
    /// only when an id is set. A pack other than Free is opened at once rather than slotted,
    /// because forSlots defaults to false.
    /// </summary>
    public void AddStarterPackReward(PacksOffersEntry packEntry)
    {
        AddReward(PrizeItemType.SKULLIES, packEntry.skullies, RewardType.GENERIC);
        AddReward(PrizeItemType.GEMS, packEntry.gems, RewardType.GENERIC);

        if (!string.IsNullOrEmpty(packEntry.playerId))
        {
            AddReward(PrizeItemType.PLAYER, packEntry.playerId);
        }
        if (!string.IsNullOrEmpty(packEntry.ballId))
        {
            AddReward(PrizeItemType.BALL, packEntry.ballId);
        }
        if (packEntry.boosterPack != BoosterPackType.Free)
        {
            AddBoosterPack(packEntry.boosterPack);
        }
    }
}
