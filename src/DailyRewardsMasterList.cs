/*
 * Catalog list whose one query collects the rows of a calendar id and orders them by rewardIndex;
 * an unknown id gives an empty list.
 */
using System.Collections.Generic;

public class DailyRewardsMasterList : MasterList<DailyRewardsMasterList, DailyRewardsEntry>
{
    public DailyRewardsMasterList() : base("dailyRewards") { }

    /// <summary>
    /// The rewards of one calendar, in the order of their days.
    /// </summary>
    public List<DailyRewardsEntry> GetCalendarRewards(int calendarId)
    {
        List<DailyRewardsEntry> rewards = new List<DailyRewardsEntry>();
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].calendarId == calendarId)
            {
                rewards.Add(entries[i]);
            }
        }
        // List.Sort is not stable, so rows of one calendar that share a rewardIndex may come out
        // in either order.
        rewards.Sort((a, b) => a.rewardIndex.CompareTo(b.rewardIndex));
        return rewards;
    }
}
