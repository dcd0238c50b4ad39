using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily missions: three missions of the user's level drawn from the missions catalog every
/// 24 hours (or when bought), kept in the user data, and their rows in the missions lists.
/// </summary>
public class MissionManager : MonoBehaviorSingleton<MissionManager>
{
    const long MISSIONS_LIFETIME_TICKS = 24 * TimeSpan.TicksPerHour;

    List<PoolGameObject> currentMissionItems = new List<PoolGameObject>();
    Vector3 completedMissionItemScreenPos;

    public void LoadDailyMissionsFromUserData(Transform missionItemsParent)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        bool pausing = MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(PauseScreen.GUIName);
        Pool pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(pausing ? "MissionItemPause" : "MissionItem");

        ClearMissionsUIElements();
        if (userData.missionsData == null)
            return;

        foreach (ChallengeMissionUserData missionUD in userData.missionsData)
        {
            if (missionUD.missionCleared)
                continue;
            bool completed = missionUD.missionProgress == missionUD.missionComplete;
            if (completed && pausing)
                continue;
            MissionsEntry mission = MasterList<MissionsMasterList, MissionsEntry>.Instance.GetMissionsEntry(missionUD.missionId);
            if (mission == null)
                continue;

            PoolGameObject item = pool.Retrieve();
            item.transform.SetParent(missionItemsParent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;

            MissionBaseItem missionItem = item.GetComponent<MissionBaseItem>();
            missionItem.SetMissionUserData(missionUD);
            missionItem.SetPoolGameObject(item);
            missionItem.missionTitle.text = LordUILocalization.Instance.GetText("Missions", mission.titleTextId);
            string description = LordUILocalization.Instance.GetText("Missions", mission.descriptionTextId);
            MissionLocalization.SetParameters(ref description, mission.missionType, mission.param, mission.param2, mission.param3);
            missionItem.missionDesc.text = description;
            missionItem.progressBar.fillAmount = missionUD.missionComplete == 0 ? 1f : (float)missionUD.missionProgress / missionUD.missionComplete;
            missionItem.progressValue.text = string.Format("{0} / {1}", missionUD.missionProgress, missionUD.missionComplete);
            missionItem.rewardXP.SetActive(mission.xp > 0);
            missionItem.rewardXPAmount.text = mission.xp.ToString();
            missionItem.rewardSkullies.SetActive(mission.skullies > 0);
            missionItem.rewardSkulliesAmount.text = mission.skullies.ToString();
            missionItem.rewardGems.SetActive(mission.gems > 0);
            missionItem.rewardGemsAmount.text = mission.gems.ToString();

            LordUILayout layout = item.GetComponent<LordUILayout>();
            if (layout != null)
                layout.LoadFromLayout(!completed ? "MissionProgress" : (missionUD.missionClaimed ? "MissionCompleted" : "MissionToClaim"));

            currentMissionItems.Add(item);
        }
    }

    public bool HasItemsLoaded()
    {
        return currentMissionItems.Count > 0;
    }

    public void ClearMissionsUIElements()
    {
        foreach (PoolGameObject pgo in currentMissionItems)
            pgo.Return();
        currentMissionItems.Clear();
    }

    public void ClearMissionUIElement(PoolGameObject pgo)
    {
        pgo.Return();
        currentMissionItems.Remove(pgo);
        MonoBehaviorSingleton<MissionsButtonUI>.Instance.UpdatePendingActionNotification();
    }

    public void SetCompletedMissionItemScreenPos(Vector3 position)
    {
        completedMissionItemScreenPos = position;
    }

    /// <summary>
    /// Where the row of the last claimed mission was, for the points flying to the global bar.
    /// </summary>
    public Vector3 GetCompletedMissionItemScreenPos()
    {
        return completedMissionItemScreenPos;
    }

    /// <summary>
    /// Draws new missions when the user has none or the current ones are 24 hours old.
    /// </summary>
    public void UpdateMissionsIfNecessary()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        long now = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
        if (userData.missionsData == null || userData.missionsData.Count == 0 || now - userData.missionAssignTimestamp >= MISSIONS_LIFETIME_TICKS)
            GetNewMissionsFromCatalogAndWriteThemToUserData();
    }

    public void GetNewMissionsFromCatalogAndWriteThemToUserData()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        userData.missionsData = new List<ChallengeMissionUserData>();
        foreach (MissionsEntry mission in MasterList<MissionsMasterList, MissionsEntry>.Instance.GetThreeRandomMissionsForLevel(userData.userLevel))
        {
            userData.missionsData.Add(new ChallengeMissionUserData
            {
                missionId = mission.Id,
                missionType = mission.missionType,
                missionProgress = 0,
                missionComplete = Convert.ToInt32(mission.param),
                missionParam2 = mission.param2,
                missionParam3 = !string.IsNullOrEmpty(mission.param3) ? Convert.ToInt32(mission.param3) : -1,
                missionClaimed = false
            });
        }
        userData.missionAssignTimestamp = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
        Singleton<UserDataManager>.Instance.Save(true);
        MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.UpdateMissionsActivationStatus();
    }

    /// <summary>
    /// Finished daily missions not yet claimed.
    /// </summary>
    public int GetPendingActionCount()
    {
        int pending = 0;
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        if (userData.missionsData == null)
            return 0;
        foreach (ChallengeMissionUserData missionUD in userData.missionsData)
        {
            if (!missionUD.missionClaimed && missionUD.missionProgress == missionUD.missionComplete)
                pending++;
        }
        return pending;
    }
}
