using System;

public class TimeLimitedOffersMasterList : MasterList<TimeLimitedOffersMasterList, TimeLimitedOffersEntry>
{
    public TimeLimitedOffersMasterList() : base("timeLimitedOffers") { }

    /// <summary>
    /// The last offer that has started by now; 0 when none has.
    /// </summary>
    public int GetCurrentOfferIndex()
    {
        DateTime now = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime();
        int index = 0;
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].StartDate <= now)
            {
                index = i;
            }
        }
        return index;
    }
}
