/*
 * Turns prizes into what the player sees and keeps no state of its own. ShowPrizeScreen picks the
 * popup or screen for a prize type, and GetPrizeBasicUIData builds an icon, a display name and
 * extra fields for one prize. GetRewardIcon picks a small icon, and GetPrizeDescription a short
 * label. Icons come from the icon factory by asset name, or from Resources for decoration emblems.
 * Names come from the localization tables, mostly with "BAD TEXT" as the fallback. Booster pack
 * display follows the same DIALOG_REWARD split as RewardsDataManager, which slots such packs
 * instead of opening them.
 */
using UnityEngine;

public class RewardsViewManager : Singleton<RewardsViewManager>
{
    #region Prize Screen
    /// <summary>
    /// Empty: the methods read the singletons they need at call time, so there is nothing to set
    /// up.
    /// </summary>
    protected override void Initialize()
    {
        
    }
    /// <summary>
    /// Resources path for decoration emblem sprites; {0} takes the emblem id.
    /// </summary>
    private static string DECORATION_PATH           = "Emblems/Decorations/{0}";
    /// <summary>
    /// Localization table that holds the display names of emblems and shirt patterns, keyed by the
    /// prize type's enum name.
    /// </summary>
    private static string BOOSTER_PACK_CARD         = "BoosterPackCard";

    // General Prize Showing
    public void ShowPrizeScreen(RewardType rewardType, PrizeItemType prizeItemType, string id = "", int amount = 0, int day = 0)
    { 
		// Players get the player popup and booster packs get the handling below. Every other type,
		// including currencies, emblems and balls, goes to the generic prize screen with the
		// caller's id, amount and day.
		switch (prizeItemType)
        {
            case PrizeItemType.PLAYER:
                ShowPlayerPrizeScreen(rewardType, id);
                break;
            case PrizeItemType.BOOSTER_PACK_COMMON:
            case PrizeItemType.BOOSTER_PACK_FREE:
            case PrizeItemType.BOOSTER_PACK_BRONZE:
            case PrizeItemType.BOOSTER_PACK_SILVER:
            case PrizeItemType.BOOSTER_PACK_GOLD:
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
            case PrizeItemType.BOOSTER_PACK_INITIAL:
                // This matches RewardsDataManager, which slots DIALOG_REWARD packs instead of
                // opening them. Here the prize screen is shown with day 0, and the main menu
                // refreshes its slots to show the new pack. Any other reward type opens the
                // booster pack screen.
                if (rewardType == RewardType.DIALOG_REWARD)
                {
                    PrizeScreen.Show(rewardType, prizeItemType, id, amount, 0);
                    LordUI mainMenu = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MainMenuScreen.GUIName);
                    // The slot refresh only runs when a main menu GUI is returned.
                    if (mainMenu != null)
                    {
                        mainMenu.GetComponent<MainMenuScreen>().RefreshSlots();
                    }                    
                }
                else
                {
                    MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(BoosterPackScreen.GUIName, null);
                }
                break;
			default: // Other prize screens
                PrizeScreen.Show(rewardType, prizeItemType, id, amount, day);
                break;
        }
    }
    
    // Direct Access to Display Player
    public void ShowPlayerPrizeScreen(PlayerDataProps playerProps)
    {
        // Passes the caller's props through unchanged, shown as a GENERIC reward.
        PlayerRewardPopup.Show(playerProps, RewardType.GENERIC);
    }
    public void ShowBoosterPackPrizeScreen()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(BoosterPackScreen.GUIName, null);
    }
    /// <summary>
    /// Builds props from only the entry's id and appearance id, with no upgrade data set. An id not
    /// in the master list shows nothing.
    /// </summary>
    public void ShowPlayerPrizeScreen(RewardType rewardType, string playerId)
    {
        PlayerPropertiesEntry playerEntry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerId);
        if (playerEntry == null)
            return;

        PlayerDataProps playerProp = new PlayerDataProps(playerEntry.Id, playerEntry.appearanceId);
        PlayerRewardPopup.Show(playerProp, rewardType);
    }

    /// <summary>
    /// Static, so it can be called without the singleton. boosterPackType starts as None so callers
    /// can tell non-pack prizes apart. amountOrId is copied only for currencies and XP boost. A
    /// type with no case returns the object with no icon or name set.
    /// </summary>
    public static PrizeBasicUIData GetPrizeBasicUIData(PrizeItemType prizeType, string amountOrId)
    {
        PrizeBasicUIData prizeBasicUIData = new PrizeBasicUIData();
		prizeBasicUIData.boosterPackType = BoosterPackType.None;

        switch (prizeType)
        {
			// BASIC ITEMS
			case PrizeItemType.SKULLIES:
				prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("CoinsPack_02");
                // The amount is put in front of the localized currency name, e.g. "50" gives "50 "
                // followed by the Skullies text.
                prizeBasicUIData.name = string.Format("{0} {1}", amountOrId, LordUILocalization.Instance.GetText("Currencies", "Skullies", "BAD TEXT"));
				prizeBasicUIData.amountOrId = amountOrId;
				break;
			case PrizeItemType.GEMS:
				prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("GemsPack_02");
                prizeBasicUIData.name = string.Format("{0} {1}", amountOrId, LordUILocalization.Instance.GetText("Currencies", "Gems", "BAD TEXT"));
				prizeBasicUIData.amountOrId = amountOrId;
				break;
            
			// BASIC ITEMS WITH IDS
			case PrizeItemType.PLAYER:
                // An empty id leaves icon and name unset; a non-empty id is expected to be in the
                // master list, since the name and quality are read from its entry.
                if (!string.IsNullOrEmpty(amountOrId))
                {
                    PlayerPropertiesEntry property = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(amountOrId);
                    prizeBasicUIData.iconSprite = Singleton<PlayersResourcesManager>.Instance.GetCard(amountOrId);
                    prizeBasicUIData.name = property.playerName;
                    prizeBasicUIData.playerQuality = property.playerQuality;
                }
                break;
			case PrizeItemType.BOOSTER_PACK_COMMON:
            case PrizeItemType.BOOSTER_PACK_FREE:
            case PrizeItemType.BOOSTER_PACK_BRONZE:
            case PrizeItemType.BOOSTER_PACK_SILVER:
            case PrizeItemType.BOOSTER_PACK_GOLD:
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
            case PrizeItemType.BOOSTER_PACK_INITIAL:
                // Asset and text keys are built from the enum name: Gold gives icon "Gold_Big" and
                // name key "GoldFullName".
                BoosterPackType bpType = RewardsDataManager.ConvertPrizeItemTypeToBoosterPackType(prizeType);
				prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(string.Format("{0}_Big", bpType.ToString()));
				prizeBasicUIData.name = LordUILocalization.Instance.GetText("BoosterPackNames", bpType.ToString() + "FullName", "BAD TEXT");
				prizeBasicUIData.boosterPackType = bpType; 
				break;
			case PrizeItemType.BALL:
				// The ball's string id is used as both icon and text key: "ball3" loads icon
				// "ball3Big" and the Balls text "ball3".
				prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(string.Format("{0}Big", amountOrId));
				prizeBasicUIData.name = LordUILocalization.Instance.GetText("Balls", amountOrId, "BAD TEXT");
				break;
            case PrizeItemType.XP_BOOST:
				prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("XPBoost_Big");
                prizeBasicUIData.name = LordUILocalization.Instance.GetText("Currencies", "XpBoost", "BAD TEXT");
                prizeBasicUIData.amountOrId = amountOrId;
                break;
			case PrizeItemType.DECORATION_EMBLEM:
                // Decoration emblems are loaded from Resources instead of the icon factory, e.g.
                // id 7 loads "Emblems/Decorations/7".
                prizeBasicUIData.iconSprite = Resources.Load<Sprite>(string.Format(DECORATION_PATH, amountOrId));
                prizeBasicUIData.name = LordUILocalization.Instance.GetText(BOOSTER_PACK_CARD, prizeType.ToString(), "BAD TEXT");
                break;
            case PrizeItemType.LABEL_EMBLEM:
            case PrizeItemType.SHAPE_EMBLEM:
            case PrizeItemType.PATTERN_EMBLEM:
                string result = string.Empty;
                // Label ids are resolved to the entry's asset name; shape and pattern ids are used
                // directly as icon names.
                if (prizeType == PrizeItemType.LABEL_EMBLEM)
                {
                    EmblemLabelEntry emblemLabelEntry = MasterList<EmblemLabelsMasterList, EmblemLabelEntry>.Instance.GetEntryById(amountOrId);
                    result = emblemLabelEntry.AssetName;
                }
                else
                {
                    result = amountOrId;
                }
                prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(result);
                prizeBasicUIData.name = LordUILocalization.Instance.GetText(BOOSTER_PACK_CARD, prizeType.ToString(), "BAD TEXT");
                break;
            case PrizeItemType.PLAYER_SHIRT_PATTERN:
                // Shirt pattern icons add the id to a fixed stem, e.g. "ShirtPattern3"; the
                // goalkeeper case uses "GKShirtPattern" instead.
                prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(string.Format("ShirtPattern{0}", amountOrId));
                prizeBasicUIData.name = LordUILocalization.Instance.GetText(BOOSTER_PACK_CARD, prizeType.ToString(), "BAD TEXT");
                break;
            case PrizeItemType.GK_SHIRT_PATTERN:
                prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(string.Format("GKShirtPattern{0}", amountOrId));
                prizeBasicUIData.name = LordUILocalization.Instance.GetText(BOOSTER_PACK_CARD, prizeType.ToString(), "BAD TEXT");
                break;
            // Special Event Rewards
            case PrizeItemType.XP_CAN_1:
                // Each can tier has its own icon and localized name, and no amount is copied.
                prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("XpCanIcon_Blue");
                prizeBasicUIData.name = LordUILocalization.Instance.GetText("XPCans", "Can1Name", "BAD TEXT");
                break;
            case PrizeItemType.XP_CAN_2:
                prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("XpCanIcon_Gold");
                prizeBasicUIData.name = LordUILocalization.Instance.GetText("XPCans", "Can2Name", "BAD TEXT");
                break;
            case PrizeItemType.XP_CAN_3:
                prizeBasicUIData.iconSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon("XpCanIcon_Violet");
                prizeBasicUIData.name = LordUILocalization.Instance.GetText("XPCans", "Can3Name", "BAD TEXT");
                break;
		}

		return prizeBasicUIData;
    }
    #endregion

    #region Reward Icon
    /// <summary>
    /// Any type with no case here, such as BOOSTER_PACK_INITIAL, emblems or shirt patterns, gets
    /// the "XpBoost" icon. So does a player whose id is empty or not in the master list, or whose
    /// quality is not one of the four listed.
    /// </summary>
    public Sprite GetRewardIcon(PrizeItemType prizeItemType, string rewardId)
    {
        string result = "XpBoost";
        switch (prizeItemType)
        {
            case PrizeItemType.GEMS:
                result = "GemIcon";
                break;
            case PrizeItemType.SKULLIES:
                result = "CoinIcon";
                break;
            
            //BOOSTERPACKS
            case PrizeItemType.BOOSTER_PACK_BRONZE:
                result = "Bronze_Small";
                break;
            case PrizeItemType.BOOSTER_PACK_SILVER:
                result = "Silver_Small";
                break;
            case PrizeItemType.BOOSTER_PACK_GOLD:
                result = "Gold_Small";
                break;
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
                result = "Platinum_Small";
                break;
            case PrizeItemType.BOOSTER_PACK_COMMON:
                result = "Common_Small";
                break;
            case PrizeItemType.BOOSTER_PACK_FREE:
                result = "Free_Small";
                break;

            //PLAYER
            case PrizeItemType.PLAYER:
                if(!string.IsNullOrEmpty(rewardId))
                {
                    PlayerPropertiesEntry playerEntry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(rewardId);
                    if (playerEntry != null)
                    {
                        // The card icon follows the player's quality tier.
                        switch (playerEntry.playerQuality)
                        {
                            case PlayerQuality.COMMON:
                                result = "CommonCardIcon";
                                break;
                            case PlayerQuality.RARE:
                                result = "RareCardIcon";
                                break;
                            case PlayerQuality.EPIC:
                                result = "EpicCardIcon";
                                break;
                            case PlayerQuality.LEGENDARY:
                                result = "LegendaryCardIcon";
                                break;
                        }
                    }
                }
                break;

            case PrizeItemType.BALL:
                // Formatting a single argument yields the id itself, and a null id becomes an
                // empty string.
                result = string.Format("{0}", rewardId);
                break;

            case PrizeItemType.XP_BOOST:
                result = "XPBoost";
                break;

            case PrizeItemType.XP_CAN_1:
                result = "XpCanSmall_Common";
                break;
            case PrizeItemType.XP_CAN_2:
                result = "XpCanSmall_Golden";
                break;
            case PrizeItemType.XP_CAN_3:
                result = "XpCanSmall_Special";
                break;

        }
        return MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(result);
    }
    #endregion

    #region Prize Description
    /// <summary>
    /// Currencies return the caller's defaultString, and booster packs their localized name with
    /// the English key as fallback. XP cans return their localized name, while ball and XP boost
    /// return fixed English text. Every other type, including BOOSTER_PACK_INITIAL, players and
    /// emblems, returns an empty string.
    /// </summary>
    public string GetPrizeDescription(PrizeItemType prizeItemType, string defaultString = "")
    {
        string result = string.Empty;
        switch (prizeItemType)
        {
            case PrizeItemType.SKULLIES:
                result = defaultString;
                break;
            case PrizeItemType.GEMS:
                result = defaultString;
                break;

            // Boosterpacks
            case PrizeItemType.BOOSTER_PACK_COMMON:
                result = LordUILocalization.Instance.GetText("BoosterPackNames", "Common", "Common");
                break;
            case PrizeItemType.BOOSTER_PACK_FREE:
                result = LordUILocalization.Instance.GetText("BoosterPackNames", "Free", "Free");
                break;
            case PrizeItemType.BOOSTER_PACK_BRONZE:
                result = LordUILocalization.Instance.GetText("BoosterPackNames", "Bronze", "Bronze");
                break;
            case PrizeItemType.BOOSTER_PACK_SILVER:
                result = LordUILocalization.Instance.GetText("BoosterPackNames", "Silver", "Silver");
                break;
            case PrizeItemType.BOOSTER_PACK_GOLD:
                result = LordUILocalization.Instance.GetText("BoosterPackNames", "Gold", "Gold");
                break;
            case PrizeItemType.BOOSTER_PACK_PLATINUM:
                result = LordUILocalization.Instance.GetText("BoosterPackNames", "Platinum", "Platinum");
                break;

            case PrizeItemType.BALL:
                result = "Ball";
                break;

            case PrizeItemType.XP_BOOST:
                result = "XP Boost Pack";
                break;

            case PrizeItemType.XP_CAN_1:
                result = LordUILocalization.Instance.GetText("XPCans", "Can1Name", "BAD TEXT");
                break;
            case PrizeItemType.XP_CAN_2:
                result = LordUILocalization.Instance.GetText("XPCans", "Can2Name", "BAD TEXT");
                break;
            case PrizeItemType.XP_CAN_3:
                result = LordUILocalization.Instance.GetText("XPCans", "Can3Name", "BAD TEXT");
                break;
        }
        return result;
    }
    #endregion
}
