/*
 * Keeps the challenges button badge in step with ChallengeManager's pending count. It refreshes on
 * Start and whenever EvnMissionChallengeCompleted fires. A count above zero loads the Active
 * layout and shows the number; otherwise it loads the Normal layout and hides the badge.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChallengesButtonUI : MonoBehaviorSingleton<ChallengesButtonUI>
{
    public LordUILayout challengesButtonLayout;
    public GameObject notificationGO;
    public LordUITextMeshPro notificationValueText;

    void Start()
    {
        UpdatePendingActionNotification();

        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnMissionChallengeCompleted", MissionCompletedNotification, "MissionsButtonUI");
    }

    private void MissionCompletedNotification(object sender, GameEvent e)
    {
        UpdatePendingActionNotification();
    }

    private void ShowNotification(int val)
    {
        // Without a notification object, both the layout and the badge are left untouched.
        if (notificationGO)
        {
            challengesButtonLayout.LoadFromLayout("Active");
            notificationGO.SetActive(true);
            notificationValueText.SetTags(val);
        }
    }

    private void HideNotification()
    {
        if (notificationGO)
        {
            challengesButtonLayout.LoadFromLayout("Normal");
            notificationGO.SetActive(false);
        }
    }

    public void UpdatePendingActionNotification()
    {
        int pending = MonoBehaviorSingleton<ChallengeManager>.Instance.GetPendingActionCount();
        if (pending > 0)
        {
            ShowNotification(pending);
        }
        else
        {
            HideNotification();
        }
    }

}
