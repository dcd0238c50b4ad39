/// <summary>
/// A tier: an event of milestones played with energies. Milestone i needs the points of every
/// milestone up to it; the milestone being played is the user's current step, the last one once
/// all are reached.
/// </summary>
public abstract class EventTierModel : EventChallengeBase, IEventChallengeMilestones, IEventChallengeEnergy
{
    protected EventTierModel(EventsEntry entry) : base(entry)
    {
    }

    public abstract EventMilestoneBaseDataDefinition[] GetMilestones();

    protected abstract int Energies { get; }
    protected abstract int EnergyRecoverTime { get; }

    public int GetNumMilestones()
    {
        EventMilestoneBaseDataDefinition[] steps = GetMilestones();
        return steps == null ? 0 : steps.Length;
    }

    public bool HasMilestones()
    {
        return GetNumMilestones() > 0;
    }

    public int GetMilestoneAccumPoints(int milestone)
    {
        EventMilestoneBaseDataDefinition[] steps = GetMilestones();
        int points = 0;
        for (int i = 0; i <= milestone && i < steps.Length; i++)
            points += steps[i].complete;
        return points;
    }

    public int GetEnergies()
    {
        return Energies;
    }

    public int GetEnergyTimeRecover()
    {
        return EnergyRecoverTime;
    }

    protected T GetStep<T>(int step) where T : EventMilestoneBaseDataDefinition
    {
        EventMilestoneBaseDataDefinition[] steps = GetMilestones();
        if (step >= steps.Length)
            step = steps.Length - 1;
        return (T)steps[step];
    }

    public LocationType GetMilestoneLocation(int step)
    {
        return GetStep<EventMilestoneBaseDataDefinition>(step).locationId;
    }

    /// <summary>
    /// A level growing from start at the first milestone to end at the last.
    /// </summary>
    public int GetLevelAtStep(int step, int start, int end)
    {
        int last = GetNumMilestones() - 1;
        if (last <= 0)
            return start;
        if (step > last)
            step = last;
        return start + (end - start) * step / last;
    }
}
