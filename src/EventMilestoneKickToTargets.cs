/*
 * One milestone of a kick-to-targets tier, adding the id of the player its round uses.
 */
using System;

[Serializable]
public class EventMilestoneKickToTargets : EventMilestoneBaseDataDefinition
{
    public string playerId;
}
