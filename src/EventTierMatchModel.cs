/// <summary>
/// A match tier: each milestone is a match between its two teams.
/// </summary>
public class EventTierMatchModel : EventTierModel
{
    /// <summary>
    /// Decoded once from the entry's EventData; it is also stored as dataDefinition, so the base
    /// accessors return this same object.
    /// </summary>
    EventTierMatchDataDefinition data;

    public EventTierMatchModel(EventsEntry entry) : base(entry)
    {
        data = ReadData<EventTierMatchDataDefinition>(entry);
        dataDefinition = data;
    }

    public override EventMilestoneBaseDataDefinition[] GetMilestones()
    {
        return data.steps;
    }

    protected override int Energies { get { return data.energies; } }
    protected override int EnergyRecoverTime { get { return data.energyRecoverTime; } }

    public string GetMilestoneTeamA(int step)
    {
        // GetStep clamps a step past the end to the last milestone, so once every milestone is
        // reached this still names the last match.
        return GetStep<EventMilestoneMatch>(step).teamA;
    }

    public string GetMilestoneTeamB(int step)
    {
        return GetStep<EventMilestoneMatch>(step).teamB;
    }

    public int GetRivalLevel(int step)
    {
        // Example: start 10, end 20 and five milestones; step 2 gives 10 + 10 * 2 / 4 = 15.
        return GetLevelAtStep(step, data.startDifficultyLevel, data.endDifficultyLevel);
    }
}
