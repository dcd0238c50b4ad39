/*
 * Turns the challenge records in user data into pooled UI rows, refills those records from the
 * catalog for the user's current level, and counts challenges waiting to be claimed.
 * currentChallengeItems holds every row handed out by LoadChallengesFromUserData, and the two
 * clear methods return rows to their pool and drop them from it. A record counts as finished only
 * when missionProgress equals missionComplete exactly. Together with missionClaimed and
 * missionCleared, that test decides the row layout, the pending count and whether the row is shown
 * at all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeManager : MonoBehaviorSingleton<ChallengeManager>
{
    /// <summary>
    /// Rows currently taken from a pool. The list is created lazily by ClearChallengesUIElements,
    /// which LoadChallengesFromUserData calls before adding to it.
    /// </summary>
    private List<PoolGameObject> currentChallengeItems;

    public void LoadChallengesFromUserData(Transform challengeItemsParent)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        // While the pause screen is active, rows come from a separate pool and finished challenges
        // are left out of the list.
        bool pausing = MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(PauseScreen.GUIName);
        Pool pool;
        if (pausing)
            pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool("ChallengeItemPause");
        else
            pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool("ChallengeItem");

        // Returning the old rows first means each call rebuilds the list from scratch instead of
        // adding duplicate rows.
        ClearChallengesUIElements();

        List<ChallengesEntry> challengeList = MasterList<ChallengesMasterList, ChallengesEntry>.Instance.Entries;

        RectTransform viewPort = challengeItemsParent.transform.parent.parent as RectTransform;
        Rect rect = viewPort.rect;

        foreach (ChallengeMissionUserData chlInUserData in userData.challengesData)
        {
            // Cleared challenges never get a row; claimed but uncleared ones still show, in the
            // completed layout.
            if (!chlInUserData.missionCleared )
            {
                if (chlInUserData.missionProgress == chlInUserData.missionComplete)
                {
                    if (pausing)
                        continue;
                }

                ChallengesEntry challenge = MasterList<ChallengesMasterList, ChallengesEntry>.Instance.GetEntryById(chlInUserData.missionId);
                PoolGameObject item = pool.Retrieve();
                item.transform.SetParent(challengeItemsParent);
                // Position, scale and rotation are reset after SetParent, so each row starts at
                // the parent's origin whatever state the pooled object was in before.
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                item.transform.localRotation = Quaternion.identity;
                ChallengeItem challengeItem = item.GetComponent<ChallengeItem>();
                challengeItem.SetMissionUserData(chlInUserData);
                challengeItem.SetPoolGameObject(item);
                challengeItem.missionTitle.text = LordUILocalization.Instance.GetText("Missions", challenge.titleTextId);
                string description = LordUILocalization.Instance.GetText("Missions", challenge.descriptionTextId);
                // The localized description is passed by ref so MissionLocalization can fill in
                // the parameters of the catalog entry.
                MissionLocalization.SetParameters(ref description, challenge.missionType, challenge.param, challenge.param2, challenge.param3 );
                challengeItem.missionDesc.text = description;
                string levelValue = string.Format(LordUILocalization.Instance.GetText("Missions", "ChallengeLevel", "Level: {0}"), challenge.userLevel);
                challengeItem.challengeLevelText.SetTags(levelValue );
                // The float casts give a fraction: progress 3 of 10 yields 0.3, where integer
                // division would yield 0.
                challengeItem.progressBar.fillAmount = (float)chlInUserData.missionProgress / (float)chlInUserData.missionComplete;
                challengeItem.progressValue.text = string.Format("{0} / {1}", chlInUserData.missionProgress, chlInUserData.missionComplete);
                // rewards
                challengeItem.rewardXP.SetActive(challenge.xp > 0);
                // Each reward icon is shown only for a positive amount, and its amount text is
                // written only in that case.
                if (challenge.xp > 0)
                {
                    challengeItem.rewardXPAmount.text = challenge.xp.ToString();
                }
                challengeItem.rewardSkullies.SetActive(challenge.skullies > 0);
                if (challenge.skullies > 0)
                {
                    challengeItem.rewardSkulliesAmount.text = challenge.skullies.ToString();
                }
                challengeItem.rewardGems.SetActive(challenge.gems > 0);
                if (challenge.gems > 0)
                {
                    challengeItem.rewardGemsAmount.text = challenge.gems.ToString();
                }
                LordUILayout layoutItem = item.GetComponent<LordUILayout>();
                // A finished and claimed challenge gets ChallengeCompleted, a finished and
                // unclaimed one gets ChallengeToClaim, and anything else gets ChallengeProgress.
                if (chlInUserData.missionProgress == chlInUserData.missionComplete)
                {
                    string layout = string.Empty;
                    if (chlInUserData.missionClaimed)
                    {
                        layout = "ChallengeCompleted";
                    }
                    else
                    {
                        layout = "ChallengeToClaim";
                    }

                    layoutItem.LoadFromLayout(layout);
                }
                else
                {
                    layoutItem.LoadFromLayout("ChallengeProgress");
                }
                currentChallengeItems.Add(item);
            }
        }
    }

    /// <summary>
    /// True once the last load or later additions left at least one row in the list.
    /// </summary>
    public bool HasItemsLoaded()
    {
        return currentChallengeItems.Count > 0;
    }

    private void Update()
    {

        // With cheats on, the V key sets every challenge to complete.
        if (Cheats.IsCheatsOn() && Input.GetKeyDown(KeyCode.V))
        {
            UserData userData = Singleton<UserDataManager>.Instance.UserData;
            // Only progress is raised; the claim and clear flags stay as they were, so the next
            // load shows unclaimed ones as ChallengeToClaim.
            foreach (ChallengeMissionUserData mission in userData.challengesData)
            {
                mission.missionProgress = mission.missionComplete;
            }
        }


    }

    /// <summary>
    /// Returns the first record whose id matches chlId under invariant-culture comparison, or null
    /// when none matches.
    /// </summary>
    private ChallengeMissionUserData GetChallengeUserData(string chlId)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        foreach (ChallengeMissionUserData mission in userData.challengesData)
        {
            if (string.Compare(mission.missionId, chlId, StringComparison.InvariantCulture) == 0)
            {
                return mission;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds catalog challenges for the user's level to user data with zero progress, then asks
    /// MissionAndChallengeRegister to refresh activation status.
    /// </summary>
    public void GetNewChallengesFromCatalogAndWriteThemToUserData()
    {
        ClearChallengesOnUserData();

        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        IEnumerable<ChallengesEntry> challengesEntries = MasterList<ChallengesMasterList, ChallengesEntry>.Instance.GetChallengesForLevel(userData.userLevel);
        foreach (ChallengesEntry challenge in challengesEntries)
        {
            // This second check keeps only entries whose level matches exactly, whatever
            // GetChallengesForLevel returns.
            if (challenge.userLevel == userData.userLevel)
            {
                // missionComplete is the target parsed from param. missionParam3 is -1 when param3
                // is empty and the parsed integer otherwise.
                ChallengeMissionUserData missionUserData = new ChallengeMissionUserData
                {
                    missionId = challenge.Id,
                    missionType = challenge.missionType,
                    missionProgress = 0,
                    missionComplete = Convert.ToInt32(challenge.param),
                    missionParam2 = challenge.param2,
                    missionParam3 = !string.IsNullOrEmpty( challenge.param3 ) ? Convert.ToInt32( challenge.param3 ) : -1,
                    missionClaimed = false
                };

                userData.challengesData.Add(missionUserData);
            }
        }

        MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.UpdateMissionsActivationStatus();
    }


    /// <summary>
    /// Only ensures challengesData exists before entries are appended; records already in the list
    /// stay.
    /// </summary>
    private void ClearChallengesOnUserData()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        if (userData.challengesData == null)
            userData.challengesData = new List<ChallengeMissionUserData>();
    }

    public void ClearChallengesUIElements()
    {
        if (currentChallengeItems == null)
            currentChallengeItems = new List<PoolGameObject>();

        // Every tracked row goes back to its pool before the list is emptied, so no row stays
        // tracked after the call.
        foreach (PoolGameObject pgo in currentChallengeItems)
        {
            pgo.Return();
        }

        currentChallengeItems.Clear();
    }

    public void ClearChallengeUIElement(PoolGameObject pgo)
    {
        pgo.Return();
        // The challenges button badge is recounted right after the row is dropped from tracking.
        currentChallengeItems.Remove(pgo);

        MonoBehaviorSingleton<ChallengesButtonUI>.Instance.UpdatePendingActionNotification();
    }

    /// <summary>
    /// Counts records that are finished and not yet claimed: 5/5 unclaimed counts, while 5/5
    /// claimed or 4/5 does not. A missing list is created first, so the result is then 0.
    /// </summary>
    public int GetPendingActionCount()
    {
        int pending = 0;
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        if (userData.challengesData == null)
            userData.challengesData = new List<ChallengeMissionUserData>();

        foreach (ChallengeMissionUserData chlInUserData in userData.challengesData)
        {
            if (!chlInUserData.missionClaimed)
            {
                if (chlInUserData.missionProgress == chlInUserData.missionComplete)
                {
                    pending++;
                }
            }
        }

        return pending;
    }

}
