/// <summary>
/// A kick-to-targets tier: each milestone is a round of the mini game with its player.
/// </summary>
public class EventTierKickToTargetsModel : EventTierModel
{
    EventTierKickToTargetsDataDefinition data;

    public EventTierKickToTargetsModel(EventsEntry entry) : base(entry)
    {
        data = ReadData<EventTierKickToTargetsDataDefinition>(entry);
        dataDefinition = data;
    }

    public override EventMilestoneBaseDataDefinition[] GetMilestones()
    {
        return data.steps;
    }

    protected override int Energies { get { return data.energies; } }
    protected override int EnergyRecoverTime { get { return data.energyRecoverTime; } }
}
