using System;

/// <summary>
/// A match tier: milestones played with energies, the rival's level growing from start to end over
/// the milestones; score is the points a goal gives.
/// </summary>
[Serializable]
public class EventTierMatchDataDefinition : EventChallengeBaseDataDefinition
{
    public int startDifficultyLevel;
    public int endDifficultyLevel;
    public int score;
    public int energies;
    public int energyRecoverTime;
    public int oportunitiesPerEnergy;
    public EventMilestoneMatch[] steps;
}
