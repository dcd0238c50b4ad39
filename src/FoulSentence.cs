/// <summary>
/// Foul outcome: FoulNoCard (0) or FoulYellowCard (1); no other value exists.
/// </summary>
public enum FoulSentence
{
    FoulNoCard,
    FoulYellowCard
}
