using System;
using System.Collections.Generic;

/// <summary>
/// The daily rewards calendar: each new day of play moves to the next reward (currentRewardIndex
/// counts days from 1) and asks for the daily rewards screen; after the last day the calendar
/// starts over.
/// </summary>
[Serializable]
public class UserSessionData
{
    public int calendarId = 1;
    public int currentRewardIndex = 0;
    public long lastSessionDayTicks;
    public bool mustShowDailyRewards = false;
    public List<DailyRewardsEntry> rewards = new List<DailyRewardsEntry>();

    public void OnNewSession()
    {
        rewards = DailyRewardsMasterList.Instance.GetCalendarRewards(calendarId);
        DateTime today = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Date;
        if (today.Ticks > lastSessionDayTicks)
        {
            lastSessionDayTicks = today.Ticks;
            NextDay();
        }
    }

    /// <summary>
    /// Moves to the next day's reward now, whatever the date.
    /// </summary>
    public void ForceDailyReward()
    {
        NextDay();
    }

    void NextDay()
    {
        if (rewards.Count == 0)
        {
            return;
        }
        currentRewardIndex = currentRewardIndex >= rewards.Count ? 1 : currentRewardIndex + 1;
        mustShowDailyRewards = true;
    }
}
