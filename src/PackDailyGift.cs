using System;

/// <summary>
/// Gems a bought pack gives once a day for durationDays days from its purchase.
/// </summary>
[Serializable]
public class PackDailyGift
{
    public int durationDays;
    public int gems;
    public long startTicks;
    public int daysClaimed;

    public PackDailyGift(int durationDays, int gems)
    {
        this.durationDays = durationDays;
        this.gems = gems;
        startTicks = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks;
    }

    /// <summary>
    /// Pays the gems of the days reached and not yet paid (the purchase day counts as day one).
    /// </summary>
    public int ClaimDailyGems(DateTime now)
    {
        int daysReached = Math.Min(durationDays, (int)((now.Ticks - startTicks) / TimeSpan.TicksPerDay) + 1);
        int days = daysReached - daysClaimed;
        if (days <= 0)
            return 0;
        daysClaimed = daysReached;
        return days * gems;
    }
}
