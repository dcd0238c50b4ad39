/// <summary>
/// Kinds of start announcement, with NONE as 0.
/// </summary>
public enum StartAnouncementsTypes
{
    NONE,
    DAILY_REWARD,
    STARTER_PACK_REWARD,
    START_UP_GIFT,
    RATE_US_OR_INCENTIVE,
    NEW_EVENT
}
