/*
 * Parses one event from JSON and decides whether it can be shown. It is marked not visible when
 * its Visible flag is false, when its start plus duration is earlier than DateTimeManager's local
 * time, or when its EventType number has no FFEventType member. Each check returns early, so
 * fields read after it keep their defaults, and callers should test visible before using them. A
 * visible event carries a minimum level, steps, texts and art names, fees for the first and later
 * entries, a retry flag and two rewards.
 */
using System;
using System.Collections;

public class EventsEntry : MasterListEntry
{
    public bool visible;
    public string requirement;
    public DateTime startDateTime;
    public int durationInSecs;
    public int minUserLevel;
    public FFEventType eventType;
    public int steps;
    public string title;
    public string subTitle;
    public string bannerName;
    public string iconName;
    public int entryFee1;
    public CurrencyType currencyType1;
    public int entryFeeN;
    public CurrencyType currencyTypeN;
    public bool canRetryIfWon;
    public PrizeItemType rewardType1;
    public string rewardAmountOrId1;
    public PrizeItemType rewardType2;
    public string rewardAmountOrId2;
    public string eventData;

    protected override void OnInitFromJson(Hashtable ht)
    {
        // Id is read from the JSON here, before any early return, so hidden events still have an
        // Id for the log line and for lookups.
        Id                      = MiniJSONUtils.GetString(ht, "Id", string.Empty);
        visible                 = MiniJSONUtils.GetBool(ht, "Visible", false);

        // Returning here leaves every later field at its type default, e.g. startDateTime stays
        // DateTime.MinValue.
        if (!visible)
        {
            UnityEngine.Debug.LogFormat("Event {0} is not visible", Id);
            return;
        }

        requirement             = MiniJSONUtils.GetString(ht, "Requirement", string.Empty);
        string date             = MiniJSONUtils.GetString(ht, "StartDate", string.Empty);
        string time             = MiniJSONUtils.GetString(ht, "StartTime", string.Empty);
        // Date and time are joined with a space before parsing. If parsing fails, TryParse sets
        // startDateTime to DateTime.MinValue.
        DateTime.TryParse(string.Format("{0} {1}",date,time), out startDateTime);

        // A parsed time with no offset has DateTimeKind.Unspecified, which ToLocalTime treats as
        // UTC, so StartDate and StartTime are read as UTC.
        startDateTime           = startDateTime.ToLocalTime();
        durationInSecs          = MiniJSONUtils.GetInt32(ht, "DurationInSecs", 0);

        // Example: a start of 10:00 local with DurationInSecs 3600 ends at 11:00, so at 11:01
        // local the event is hidden and nothing after this point is parsed.
        DateTime eventEnd = startDateTime.AddSeconds(durationInSecs);
        if(MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime() > eventEnd)
        {
            visible = false;
            return;
        }

        minUserLevel            = MiniJSONUtils.GetInt32(ht, "MinUserLevel", 0);
        int typeId              = MiniJSONUtils.GetInt32(ht, "EventType", 0);

        // IsDefined rejects any EventType number with no FFEventType member, so the raw integer is
        // only cast after this check.
        bool isDefined = Enum.IsDefined(typeof(FFEventType), typeId);
        if(!isDefined)
        {
            visible = false;
            return;
        }

        eventType               = (FFEventType)typeId;
        steps                   = MiniJSONUtils.GetInt32(ht, "Steps", 1);
        title                   = MiniJSONUtils.GetString(ht, "Title", string.Empty);
        subTitle                = MiniJSONUtils.GetString(ht, "SubTitle", string.Empty);
        bannerName              = MiniJSONUtils.GetString(ht, "BannerName", "penalties");
        iconName                = MiniJSONUtils.GetString(ht, "IconName", string.Empty);
        entryFee1               = MiniJSONUtils.GetInt32(ht, "EntryFee1", 0);
        currencyType1           = (CurrencyType)MiniJSONUtils.GetInt32(ht, "CurrencyType1", 0);
        entryFeeN               = MiniJSONUtils.GetInt32(ht, "EntryFeeN", 0);
        currencyTypeN           = (CurrencyType)MiniJSONUtils.GetInt32(ht, "CurrencyTypeN", 0);
        canRetryIfWon           = MiniJSONUtils.GetBool(ht, "CanRetryIfWon", true);
        rewardType1             = (PrizeItemType)MiniJSONUtils.GetInt32(ht, "RewardType1", 0);
        rewardAmountOrId1       = MiniJSONUtils.GetString(ht, "RewardAmountOrId1", string.Empty);
        rewardType2             = (PrizeItemType)MiniJSONUtils.GetInt32(ht, "RewardType2", 0);
        rewardAmountOrId2       = MiniJSONUtils.GetString(ht, "RewardAmountOrId2", string.Empty);
        eventData               = MiniJSONUtils.GetString(ht, "EventData", string.Empty);
    }
}
