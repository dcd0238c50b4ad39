using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mission row (a daily mission here, a challenge in ChallengeItem): title, description,
/// progress and rewards. A finished mission is claimed once for its rewards, then can be cleared
/// from the list.
/// </summary>
public class MissionBaseItem : MonoBehaviour
{
    /// <summary>
    /// Points a claimed daily mission adds to the global mission bar (0 to 100).
    /// </summary>
    public const int MISSION_POINTS = 34;

    public LordUITextMeshPro missionTitle;
    public LordUITextMeshPro missionDesc;
    public Image progressBar;
    public LordUITextMeshPro progressValue;
    public GameObject rewardXP;
    public LordUITextMeshPro rewardXPAmount;
    public GameObject rewardSkullies;
    public LordUITextMeshPro rewardSkulliesAmount;
    public GameObject rewardGems;
    public LordUITextMeshPro rewardGemsAmount;

    protected ChallengeMissionUserData missionUD;
    protected PoolGameObject poolGameObj;

    public void SetMissionUserData(ChallengeMissionUserData missionUD)
    {
        this.missionUD = missionUD;
    }

    public void SetPoolGameObject(PoolGameObject poolGameObj)
    {
        this.poolGameObj = poolGameObj;
    }

    public bool IsClaimable()
    {
        return missionUD != null && !missionUD.missionClaimed && missionUD.missionProgress == missionUD.missionComplete;
    }

    // called from button callback
    public virtual void OnClaimButtonDown()
    {
        if (!IsClaimable())
            return;
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        missionUD.missionClaimed = true;
        GiveRewards();
        Singleton<UserDataManager>.Instance.Save(true);
        GetComponent<LordUILayout>().LoadFromLayout("MissionCompleted");
    }

    // called from button callback
    public virtual void OnClearButtonDown()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        missionUD.missionCleared = true;
        MonoBehaviorSingleton<MissionManager>.Instance.ClearMissionUIElement(poolGameObj);
    }

    /// <summary>
    /// A daily mission pays its catalog rewards and mission points for the global bar, which fly
    /// from this row.
    /// </summary>
    protected virtual void GiveRewards()
    {
        MissionsEntry mission = MasterList<MissionsMasterList, MissionsEntry>.Instance.GetMissionsEntry(missionUD.missionId);
        if (mission == null)
            return;
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("openPrize");
        RewardsDataManager rewardsDataManager = Singleton<RewardsDataManager>.Instance;
        if (mission.skullies > 0)
            rewardsDataManager.AddReward(PrizeItemType.SKULLIES, mission.skullies);
        if (mission.gems > 0)
            rewardsDataManager.AddReward(PrizeItemType.GEMS, mission.gems);
        if (mission.xp > 0)
            Singleton<UserDataManager>.Instance.UserData.AddXP(mission.xp);
        MonoBehaviorSingleton<MissionManager>.Instance.SetCompletedMissionItemScreenPos(transform.position);
        Singleton<UserDataManager>.Instance.UserData.AddMissionPoint(MISSION_POINTS);
    }
}
