/*
 * Runs the daily rewards screen. InitCommon clears the flag that asks for the screen, then takes
 * one pooled tile per reward, marks days before the current one as claimed and the current one for
 * the claim animation, and keeps that reward. Either close button grants the kept reward, shows
 * the prize screen and closes this screen. Hiding returns every tile to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily Reward Screen.
/// </summary>
public class DailyRewardScreen : LordUIScreen
{
    #region Public Variables
    public const string GUIName = "DailyRewards";

    public LordUIButton closeButton;

    public LordUIButton closeScreenButton;

    public Transform itemsParent;
    
    public GameObject itemsPrefab;
    #endregion

    #region Private Variables
    /// <summary>
    /// Tiles taken from itemsPool, kept so OnAboutToBeHidden can return them.
    /// </summary>
    List<PoolGameObject> itemsList = new List<PoolGameObject>();
    
    private Pool itemsPool;

    private DailyRewardsEntry currentReward;
    #endregion

    #region MonoBehaviour Functions
    protected override void InitCommon()
    {
        itemsPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(itemsPrefab.name);
        closeButton.onClick.AddListener(OnClose);
        closeScreenButton.onClick.AddListener(OnClose);
        UserSessionData dailyRewards = Singleton<UserDataManager>.Instance.UserData.userSessionData;
        dailyRewards.mustShowDailyRewards = false;
        // The stored index is 1-based: a value of 3 makes tile 2 current, tiles 0 and 1 claimed
        // and later tiles active. A value of 0 gives -1, so no tile is current or claimed.
        int currentRewardIndex = dailyRewards.currentRewardIndex - 1;
        for (int i = 0; i < dailyRewards.rewards.Count; ++i)
        {
            PoolGameObject go = itemsPool.Retrieve();
            itemsList.Add(go);
            bool curr = i == currentRewardIndex;
            DailyRewardItem drp = go.GetComponent<DailyRewardItem>();
            drp.Init(dailyRewards.rewards[i], i < currentRewardIndex, curr);
            if (curr)
            {
                currentReward = dailyRewards.rewards[i];
            }
            // SetParent keeps world scale by default, so the scale is reset to one.
            go.transform.SetParent(itemsParent);
            go.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// The reward is added to the data before the prize screen shows it, with the 1-based day
    /// number.
    /// </summary>
    private void OnClose()
    {
        Singleton<RewardsDataManager>.Instance.AddReward(currentReward.rewardType, currentReward.prizeId, currentReward.amount);
        RewardsViewManager.Instance.ShowPrizeScreen(RewardType.DAILY_REWARD, currentReward.rewardType, currentReward.prizeId, currentReward.amount, currentReward.rewardIndex + 1);
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(DailyRewardScreen.GUIName);
    }

    protected override void OnAboutToBeHidden()
    {
        for (int i = 0; i < itemsList.Count; ++i)
        {
            // Every tile goes back to the pool, and the list is cleared.
            itemsList[i].Return();
        }
        itemsList.Clear();
    }
    #endregion
}
