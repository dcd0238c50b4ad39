using System;

/// <summary>
/// A penalty tier: milestones played with energies (one spent per play, one recovered every
/// energyRecoverTime seconds up to energies), the rival goalkeeper's level growing from start to
/// end over the milestones.
/// </summary>
[Serializable]
public class EventTierPenaltyDataDefinition : EventChallengeBaseDataDefinition
{
    public int goalkeeperLevelStart;
    public int goalkeeperLevelEnd;
    public int energies;
    public int energyRecoverTime;
    public int oportunitiesPerEnergy;
    public EventMilestonePenalty[] steps;
}
