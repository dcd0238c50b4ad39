/// <summary>
/// Indexes GameCamera's vcams; GameCameraMax is the count.
/// </summary>
public enum GameCameraMode
{
    Normal,
    Intro,
    Top,
    SpecialAction,
    PenaltyTeam1,
    PenaltyTeam2,
    CloseUp,
    Sprint,
    Replay,
    Celebration,
    Injure,
    FreeKick,
    Team1PenaltyReplay,
    Team2PenaltyReplay,
    ReplayTeam1,
    ReplayTeam1Side,
    ReplayTeam1Back,
    ReplayTeam2,
    ReplayTeam2Side,
    ReplayTeam2Back,
    KickToTargets,
    KickBalls,
    CupCelebration,
    /// <summary>
    /// Being last, GameCameraMax equals 23, the number of modes above it; new modes must go above
    /// it to keep it the count.
    /// </summary>
    GameCameraMax
}
