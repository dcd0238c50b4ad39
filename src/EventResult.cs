/// <summary>
/// Outcome of the last play of the opened event.
/// </summary>
public enum EventResult
{
    NotPlayed,
    Won,
    Lost
}
