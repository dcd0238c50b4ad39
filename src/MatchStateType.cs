/// <summary>
/// Phases a match can be in, from Unknown through Pause.
/// </summary>
public enum MatchStateType
{
    Unknown,
    IntroScene,
    PreKickOff,
    KickOff,
    Playing,
    Goal,
    Celebration,
    Replay,
    FreeKick,
    Penalty,
    KickToTargets,
    Tutorial,
    Pause
}
