using System;

/// <summary>
/// A kick-to-targets tier: milestones played with energies at one difficulty, each hit scoring
/// between minScore and maxScore points.
/// </summary>
[Serializable]
public class EventTierKickToTargetsDataDefinition : EventChallengeBaseDataDefinition
{
    public MiniGameDifficulty difficulty;
    public int minScore;
    public int maxScore;
    public int energies;
    public int energyRecoverTime;
    public int oportunitiesPerEnergy;
    public EventMilestoneKickToTargets[] steps;
}
