/// <summary>
/// Team play strategies, with Normal as the 0 default.
/// </summary>
public enum TeamStrategy
{
    Normal,
    Pressing,
    Passes,
    KickToGoal
}
