/*
 * One milestone of a match tier, adding the ids of its two teams.
 */
using System;

[Serializable]
public class EventMilestoneMatch : EventMilestoneBaseDataDefinition
{
    public string teamA;
    public string teamB;
}
