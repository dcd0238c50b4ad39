/// <summary>
/// Short names of the event kinds of FFEventType.
/// </summary>
public static class EventChallengeType
{
    public const FFEventType PENALTIES = FFEventType.EvnPenaltiesChallenge;
}
