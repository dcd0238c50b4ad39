/*
 * Screen with no setup of its own; just before it hides, it recounts the challenges badge and
 * returns every challenge row to its pool.
 */
using UnityEngine;

public class ChallengesScreen : LordUIScreen {

    public static string GUIName = "ChallengesScreen";

    protected override void InitCommon()
    {
    }

    protected override void OnAboutToBeHidden()
    {
        MonoBehaviorSingleton<ChallengesButtonUI>.Instance.UpdatePendingActionNotification();
        MonoBehaviorSingleton<ChallengeManager>.Instance.ClearChallengesUIElements();
    }

}
