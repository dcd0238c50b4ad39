using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the progress popups of missions and challenges: MissionAndChallengeRegister hands over each
/// change of progress and, after each registration, asks for them to be shown; they show one at a time.
/// </summary>
public class MissionNotificationsQueue : MonoBehaviour
{
    readonly Queue<NotificationData> pending = new Queue<NotificationData>();
    bool showing;

    void Start()
    {
        MissionAndChallengeRegister register = MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance;
        register.notifyProgressCallback = pending.Enqueue;
        register.showNotificationsCallback = ShowNext;
    }

    void Update()
    {
        ShowNext();
    }

    void ShowNext()
    {
        if (showing || pending.Count == 0)
            return;
        showing = true;
        MissionProgressScreen.ShowWithTransition(pending.Dequeue(), () => showing = false);
    }
}
