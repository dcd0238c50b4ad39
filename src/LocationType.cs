/// <summary>
/// Where a cup is played; the value also picks the stadium decoration.
/// </summary>
public enum LocationType
{
    Backyard,
    Prison,
    Olympic
}
