/// <summary>
/// Where a point lies on the pitch: a half, a penalty area or out of bounds on one of the four lines.
/// </summary>
public enum FieldLocation
{
    Side1,
    Side2,
    Area1,
    Area2,
    OOBUp,
    OOBDown,
    OOBLeft,
    OOBRight
}
