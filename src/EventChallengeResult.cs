/// <summary>
/// The result of the opened event's last play.
/// </summary>
public class EventChallengeResult
{
    public EventResult currentEventResult = EventResult.NotPlayed;
}
