/// <summary>
/// Special actions, None first; SuperKickType below lists six super kicks under combined names.
/// </summary>
public enum SpecialActionType
{
    None,
    SuperShoot,
    FireShoot,
    CurveShoot,
    Tornado,
    Thunder,
    IceShoot,
    PoisonShoot,
    KillerShoot,
    StunOpponents,
    SuperSpeed,
    GoalX2,
    Penalty
}

public enum SuperKickType
{
    IceShootChilena,
    FireShootScorpion,
    Tornado,
    KillerShootKarateKid,
    PoisonShootScissor,
    ThunderSuperHead
}
