using System;
using UnityEngine;

/// <summary>
/// Local (phone) notifications: tells the user when the booster pack being opened is ready.
/// </summary>
public class LocalNotificationManager : MonoBehaviorSingleton<LocalNotificationManager>
{
    /// <summary>
    /// When the pack-ready notification is due (local ticks), or 0 when none is scheduled.
    /// </summary>
    public long boosterPackReadyTicks;

    public void OpenBoosterPackStartProcess(long openTimeInTicks)
    {
        boosterPackReadyTicks = openTimeInTicks;
        Debug.LogFormat("[LocalNotificationManager] Booster pack ready at {0}", new DateTime(boosterPackReadyTicks));
    }

    public void OpenBoosterPackClear()
    {
        boosterPackReadyTicks = 0;
    }
}
