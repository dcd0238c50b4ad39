/// <summary>
/// Effect slots 0 to 6; None is -1, and TotalNum, 7, gives their count.
/// </summary>
public enum PlayerFX
{
    None = -1,
    CircularLight,
    Tornado,
    Poison,
    IceAreaEffect,
    FireAreaEffect,
    CircularAura,
    SmokeTrail,
    TotalNum,
    GroundAura = CircularLight, IceShield = IceAreaEffect, FireShield = FireAreaEffect
}
