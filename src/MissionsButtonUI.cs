using UnityEngine;

/// <summary>
/// The daily missions button: a badge with the number of finished missions to claim, and the
/// global mission bar's state.
/// </summary>
public class MissionsButtonUI : MonoBehaviorSingleton<MissionsButtonUI>
{
    public LordUILayout missionsButtonLayout;
    public GameObject notificationGO;
    public LordUITextMeshPro notificationValueText;

    void Start()
    {
        Refresh();
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnMissionChallengeCompleted", MissionCompletedNotification, "MissionsButtonUI");
    }

    void MissionCompletedNotification(object sender, GameEvent e)
    {
        UpdatePendingActionNotification();
    }

    /// <summary>
    /// A full global bar counts as one more thing to claim.
    /// </summary>
    public void Refresh()
    {
        UpdatePendingActionNotification();
    }

    public void UpdatePendingActionNotification()
    {
        int pending = MonoBehaviorSingleton<MissionManager>.Instance.GetPendingActionCount();
        if (Singleton<UserDataManager>.Instance.UserData.missionGlobalProgress == 100)
            pending++;
        if (notificationGO)
        {
            missionsButtonLayout.LoadFromLayout(pending > 0 ? "Active" : "Normal");
            notificationGO.SetActive(pending > 0);
            notificationValueText.SetTags(pending);
        }
    }
}
