/// <summary>
/// Tackle angles, and the kinds of tackle move.
/// </summary>
public enum TackleAngle
{
    Front,
    Side,
    Back
}

public enum TackleType
{
    Sweep,
    KickFront,
    Punch,
    TurnKick,
    TwoLegsKick
}
