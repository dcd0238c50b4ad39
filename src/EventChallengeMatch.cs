/// <summary>
/// A single match event against the rival team of its data.
/// </summary>
public class EventChallengeMatch : EventChallengeBase
{
    public EventChallengeMatch(EventsEntry entry) : base(entry)
    {
        dataDefinition = ReadData<EventChallengeMatchDataDefinition>(entry);
    }
}
