/// <summary>
/// A sub-step of a match state; Step1 is its only value.
/// </summary>
public enum MatchStateSubType
{
    Step1
}
