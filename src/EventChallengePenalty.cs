/// <summary>
/// A penalty event: shots against one goalkeeper, each recorded in the result.
/// </summary>
public class EventChallengePenalty : EventChallengeBase
{
    public EventChallengePenalty(EventsEntry entry) : base(entry)
    {
        dataDefinition = ReadData<EventChallengePenaltyDataDefinition>(entry);
        eventResult = new EventChallengePenaltyResult();
    }
}
