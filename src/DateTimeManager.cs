using System;
using UnityEngine;

/// <summary>
/// The game's clock: the time last loaded as server time, moved on by real time since then. With
/// cheats on, the hours of the cheat time machine (PlayerPrefs "CHEATS_TIME_MACHINE") are added.
/// </summary>
public class DateTimeManager : MonoBehaviorSingleton<DateTimeManager>
{
    const string CHEATS_TIME_KEY = "CHEATS_TIME_MACHINE";

    long serverTicksAtLoad;
    float realtimeAtLoad;
    bool loaded;
    bool paused;

    /// <summary>
    /// True while the server time is being loaded; callers leave their countdowns alone meanwhile.
    /// </summary>
    public bool SyncingTime { get; private set; }

    /// <summary>
    /// Loads the server time (BlackLord's getserverdate) and calls back with its ticks. When the
    /// server does not answer, the device clock (UTC) stands as the server's.
    /// </summary>
    public void LoadServerTime(Action<long> onLoaded)
    {
        SyncingTime = true;
        MonoBehaviorSingleton<BlackLord>.Instance.GetDateTimeNow((bool res, DateTime serverDate) =>
        {
            serverTicksAtLoad = res ? serverDate.Ticks : DateTime.UtcNow.Ticks;
            realtimeAtLoad = Time.realtimeSinceStartup;
            loaded = true;
            SyncingTime = false;
            if (onLoaded != null)
                onLoaded(serverTicksAtLoad);
        });
    }

    /// <summary>
    /// While paused (e.g. during a purchase) returning to the app does not reload the time.
    /// </summary>
    public void SetPause(bool pause)
    {
        paused = pause;
    }

    public DateTime GetLocalDateTimeNoCheats()
    {
        if (!loaded)
            return DateTime.UtcNow;
        return new DateTime(serverTicksAtLoad).AddSeconds(Time.realtimeSinceStartup - realtimeAtLoad);
    }

    public DateTime GetLocalDateTime()
    {
        DateTime now = GetLocalDateTimeNoCheats();
        if (Cheats.IsCheatsOn())
            now = now.AddHours(PlayerPrefs.GetInt(CHEATS_TIME_KEY, 0));
        return now;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && loaded && !paused)
            LoadServerTime(null);
        if (!pauseStatus)
            paused = false;
    }
}
