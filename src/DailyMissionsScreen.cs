/*
 * Screen with no setup of its own; just before it hides, it recounts the daily missions badge and
 * clears the mission UI elements through MissionManager.
 */
using UnityEngine;

public class DailyMissionsScreen : LordUIScreen {

    public static string GUIName = "DailyMissionsScreen";

    protected override void InitCommon()
    {
    }

    protected override void OnAboutToBeHidden()
    {
        MonoBehaviorSingleton<MissionsButtonUI>.Instance.UpdatePendingActionNotification();
        MonoBehaviorSingleton<MissionManager>.Instance.ClearMissionsUIElements();
    }

}
