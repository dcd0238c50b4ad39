/*
 * Drives one pooled challenge row. Claiming runs the base claim and then switches the row to its
 * completed layout. Clearing marks the user data as cleared and hands the row back to
 * ChallengeManager. GiveRewards grants the catalog rewards of the challenge.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChallengeItem : MissionBaseItem
{
    public LordUITextMeshPro challengeLevelText;

    // called from button callback
    public override void OnClaimButtonDown()
    {
        // The base claim logic runs first, and the completed layout is applied only after it
        // returns.
        base.OnClaimButtonDown();

        LordUILayout layout = gameObject.GetComponent<LordUILayout>();
        layout.LoadFromLayout("ChallengeCompleted");
    }

    // called from button callback
    public override void OnClearButtonDown()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        // Setting missionCleared before the row is removed keeps this challenge out of later
        // LoadChallengesFromUserData passes, which skip cleared records.
        missionUD.missionCleared = true;
        MonoBehaviorSingleton<ChallengeManager>.Instance.ClearChallengeUIElement(poolGameObj);
    }

    protected override void GiveRewards()
    {
        ChallengesEntry challenge = MasterList<ChallengesMasterList, ChallengesEntry>.Instance.GetChallengesEntry(missionUD.missionId);
        RewardsDataManager rewardsDataManager = Singleton<RewardsDataManager>.Instance;

        // If the id has no catalog entry, nothing is granted and no sound plays; otherwise each
        // reward type is added only when its amount is positive.
        if (challenge != null)
        {
            MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("openPrize");

            if (challenge.skullies > 0)
            {
                rewardsDataManager.AddReward(PrizeItemType.SKULLIES, challenge.skullies);
            }

            if (challenge.gems > 0)
            {
                rewardsDataManager.AddReward(PrizeItemType.GEMS, challenge.gems);
            }

            if (challenge.xp > 0)
            {
                Singleton<UserDataManager>.Instance.UserData.AddXP(challenge.xp);
            }
        }
    }
}
