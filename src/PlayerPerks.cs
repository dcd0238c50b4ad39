/// <summary>
/// Perks a player can hold; None is 0, and the five gk-prefixed entries come last.
/// </summary>
public enum PlayerPerks
{
    None,
    Dribbler,
    PenaltyShooter,
    Tackler,
    FinesseTackler,
    Speeder,
    PossessionSprinter,
    Sprinter,
    TackleRecovery,
    SuperShooter,
    SharpShooter,
    MagnusMaster,
    HighEndurance,
    FastMetabolism,
    SteadyUnderPressure,
    gkCatcher,
    gkSpringFeet,
    gkSideStepper,
    gkTornadoCatcher,
    gkPenaltySpecialist
}
