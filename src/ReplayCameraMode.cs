/// <summary>
/// Replay camera setups per team, for goals and for penalty goals.
/// </summary>
public enum ReplayCameraMode
{
    Team1Goal,
    Team2Goal,
    Team1PenaltyGoal,
    Team2PenaltyGoal
}
