/// <summary>
/// A penalty tier: each milestone is a shooter against a goalkeeper.
/// </summary>
public class EventTierPenaltyModel : EventTierModel
{
    /// <summary>
    /// Decoded once from the entry's EventData; it is also stored as dataDefinition for the base
    /// accessors.
    /// </summary>
    EventTierPenaltyDataDefinition data;

    public EventTierPenaltyModel(EventsEntry entry) : base(entry)
    {
        data = ReadData<EventTierPenaltyDataDefinition>(entry);
        dataDefinition = data;
        // Replaces the base's plain result so that the shots of each play can be listed, as in
        // EventChallengePenalty.
        eventResult = new EventChallengePenaltyResult();
    }

    public override EventMilestoneBaseDataDefinition[] GetMilestones()
    {
        return data.steps;
    }

    protected override int Energies { get { return data.energies; } }
    protected override int EnergyRecoverTime { get { return data.energyRecoverTime; } }

    public string GetMilestonePlayer(int step)
    {
        // A step past the end falls back to the last milestone's shooter.
        return GetStep<EventMilestonePenalty>(step).playerId;
    }

    public string GetMilestoneGoalkeeper(int step)
    {
        return GetStep<EventMilestonePenalty>(step).goalkeeperId;
    }

    public int GetGoalkeeperLevel(int step)
    {
        // Integer division rounds down. Example: start 1, end 4 and three milestones; step 1 gives
        // 1 + 3 * 1 / 2 = 2.
        return GetLevelAtStep(step, data.goalkeeperLevelStart, data.goalkeeperLevelEnd);
    }
}
