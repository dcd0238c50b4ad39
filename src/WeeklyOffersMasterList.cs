using System;
using System.Collections.Generic;

public class WeeklyOffersMasterList : MasterList<WeeklyOffersMasterList, WeeklyOffersEntry>
{
    public WeeklyOffersMasterList() : base("weeklyOffers") { }

    /// <summary>
    /// The rows whose time span holds now, in list order; empty when none does.
    /// </summary>
    public List<WeeklyOffersEntry> GetCurrentOffers()
    {
        DateTime now = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime();
        List<WeeklyOffersEntry> current = new List<WeeklyOffersEntry>();
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].StartDate <= now && now < entries[i].EndDate)
            {
                current.Add(entries[i]);
            }
        }
        return current;
    }
}
