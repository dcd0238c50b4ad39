using System;

/// <summary>
/// One milestone of a tier: where it is played, the points it takes (complete) and its reward.
/// </summary>
[Serializable]
public class EventMilestoneBaseDataDefinition
{
    public LocationType locationId;
    public PrizeItemType rewardType;
    public string rewardAmount;
    public int complete;
}
