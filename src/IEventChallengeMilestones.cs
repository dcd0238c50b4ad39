/// <summary>
/// An event made of milestones; GetMilestoneAccumPoints(i) is the points needed to reach milestone
/// i, counting the ones before it.
/// </summary>
public interface IEventChallengeMilestones
{
    EventMilestoneBaseDataDefinition[] GetMilestones();
    int GetNumMilestones();
    int GetMilestoneAccumPoints(int milestone);
    bool HasMilestones();
}
