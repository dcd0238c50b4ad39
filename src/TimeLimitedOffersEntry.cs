using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// One time-limited offer; it runs from its StartDate (local time) to the next row's.
/// </summary>
public class TimeLimitedOffersEntry : MasterListEntry
{
    public DateTime StartDate;
    public TimeLimitedRewardType RewardType;
    public string RewardId;
    public int Price;

    protected override void OnInitFromJson(Hashtable ht)
    {
        DateTime.TryParse(MiniJSONUtils.GetString(ht, "StartDate", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.None, out StartDate);
        RewardType = (TimeLimitedRewardType)MiniJSONUtils.GetInt32(ht, "RewardType", 0);
        RewardId = MiniJSONUtils.GetString(ht, "RewardId", string.Empty);
        Price = MiniJSONUtils.GetInt32(ht, "Price", 0);
    }
}
