/// <summary>
/// Top-level player states, with None as the 0 default.
/// </summary>
public enum PlayerStateDef
{
    None,
    Idle,
    PerformingAction,
    GKReaction
}
