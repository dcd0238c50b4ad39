/*
 * Fills one match's panel with the rewards a tournament team entry can give, using pooled
 * RewardElement rows. Init first returns any rows from an earlier call, then sets the title. It
 * adds rows only for the reward kinds the entry has. Currency shows as a min-max range and
 * players, packs and balls show a chance. An unclaimed one-time reward also gets a row. A null
 * entry leaves just the title.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardsMatchPanel : MonoBehaviour
{
    public LordUITextMeshPro titleText;
    public Transform rewardsArea;
    public GameObject rewardElementPrefab;

    private Pool rewardsItemsPool;
    private List<PoolGameObject> rewardObjectsList = new List<PoolGameObject>();

    public void Init(TournamentsTeamsEntry entry, string title)
    {
        rewardsItemsPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(rewardElementPrefab.name);
        // Returning old rows first lets Init be called again on a reused panel without piling up
        // rows.
        ReturnPoolObjects();


        IconFactory iFactory = MonoBehaviorSingleton<IconFactory>.Instance;

        if (titleText != null)
        {
            titleText.SetTags(title);
        }

        if (entry == null)
        {
            // The title is still set for a null entry, so the panel shows with no rows.
            return;
        }

        if (entry.HasSoftCurrencyReward())
        {
            RewardElement re = AddRewardItem();
            re.Init(RewardElement.TextType.RANGE, PrizeItemType.SKULLIES, false, null, entry.MinSoft.ToString(), entry.MaxSoft.ToString());
        }

        if (entry.HasHardCurrencyReward())
        {
            RewardElement re = AddRewardItem();
            re.Init(RewardElement.TextType.RANGE, PrizeItemType.GEMS, false, null, entry.MinHard.ToString(), entry.MaxHard.ToString());
        }

        if (entry.HasPlayerReward())
        {
            PlayerPropertiesEntry ppe = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(entry.PlayerIdReward);
            // A default name is shown if the catalog has no such player; the error log records the
            // missing id.
            string playerName = "John Doe";
            if (ppe != null)
            {
                playerName = ppe.playerName;
            }
            else
            {
                Debug.LogErrorFormat("Cannot find player {0} in catalog.", entry.PlayerIdReward);
            }

            Sprite iconSprite = Singleton<PlayersResourcesManager>.Instance.GetPortrait(entry.PlayerIdReward);

            RewardElement re = AddRewardItem();
            // The chance is scaled by 100 for display, e.g. a PlayerChance of 0.25 shows as 25.
            re.Init(RewardElement.TextType.NAME_AND_PERCENTAGE, PrizeItemType.PLAYER, false, iconSprite, playerName, (entry.PlayerChance * 100).ToString());
        }
        
        if(entry.HasPackReward())
        {
            Sprite iconSprite = iFactory.GetIcon("Mystery_Small");
            string description = LordUILocalization.Instance.GetText("ShopScreen", "BoosterPack", "BOOSTER PACK");
            string percentage = entry.GetBoosterTotalProbs().ToString();


            RewardElement re = AddRewardItem();
            // The pack row always uses the mystery icon and the silver type, so it gets the shared
            // BOOSTER_PACK layout whatever packs the entry holds.
            re.Init(RewardElement.TextType.NAME_AND_PERCENTAGE,PrizeItemType.BOOSTER_PACK_SILVER, false, iconSprite, description, percentage);
        }

        if(entry.HasBallReward())
        {
            Sprite iconSprite = iFactory.GetIcon(entry.BallReward);

            // Same scaling as the player chance: 0.1 becomes 10.
            string percentage = (entry.BallChance * 100).ToString();

            RewardElement re = AddRewardItem();
            re.Init(RewardElement.TextType.PERCENTAGE, PrizeItemType.BALL,false, iconSprite, percentage);
        }


        // The row is skipped once the user has claimed this entry's one-time reward, matched by
        // entry id.
        if (entry.OneTimeReward != PrizeItemType.NONE && !Singleton<UserDataManager>.Instance.WasOneTimeRewardClaimed(entry.Id))
        {
            PrizeBasicUIData prizeUIData = RewardsViewManager.GetPrizeBasicUIData(entry.OneTimeReward, entry.OneTimeRewardAmountOrId);

            RewardElement re = AddRewardItem();
            re.Init(RewardElement.TextType.INFO, entry.OneTimeReward, true, prizeUIData.iconSprite, prizeUIData.amountOrId);

        }

    }

    /// <summary>
    /// Returns the row uninitialised; each caller must call RewardElement.Init on it.
    /// </summary>
    RewardElement AddRewardItem()
    {
        PoolGameObject go = rewardsItemsPool.Retrieve();

        go.transform.SetParent(rewardsArea);
        go.transform.localScale = Vector3.one;

        rewardObjectsList.Add(go);
        
        return go.GetComponent<RewardElement>();

        

    }

    /// <summary>
    /// Gives every row back to the pool and empties the list. Init and RewardsScreen both rely on
    /// this before rows are reused.
    /// </summary>
    public void ReturnPoolObjects()
    {
        for (int i = 0; i < rewardObjectsList.Count; i++)
        {
            rewardObjectsList[i].Return();
        }

        rewardObjectsList.Clear();
    }

    
}
