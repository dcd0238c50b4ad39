/// <summary>
/// Enum of four results: Goal (value 0), Miss, Catch and Bounce.
/// </summary>
public enum CatchRes
{
    Goal,
    Miss,
    Catch,
    Bounce
}
