/*
 * One milestone of a penalty tier, adding the shooter's and goalkeeper's ids.
 */
using System;

[Serializable]
public class EventMilestonePenalty : EventMilestoneBaseDataDefinition
{
    public string playerId;
    public string goalkeeperId;
}
