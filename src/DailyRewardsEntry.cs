/*
 * Master-list entry for one daily reward: the calendar and slot it belongs to, the prize type, its
 * amount and a prize id, each read with zero or empty defaults.
 */
using System.Collections;

public class DailyRewardsEntry : MasterListEntry
{
    public int calendarId;
    public int rewardIndex;
    public PrizeItemType rewardType;
    public int amount;
    public string prizeId;

    protected override void OnInitFromJson(Hashtable ht)
    {
        calendarId = MiniJSONUtils.GetInt32(ht, "CalendarId", 0);
        rewardIndex = MiniJSONUtils.GetInt32(ht, "RewardIndex", 0);
        rewardType = (PrizeItemType)MiniJSONUtils.GetInt32(ht, "RewardType", 0);
        amount = MiniJSONUtils.GetInt32(ht, "Amount", 0);
        prizeId = MiniJSONUtils.GetString(ht, "PrizeId", string.Empty);
    }
}
