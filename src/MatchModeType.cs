/// <summary>
/// Stored as an int in the tournament list (MatchType); 0 is the regular 7 vs 7 match.
/// </summary>
public enum MatchModeType
{
    Classic7vs7,
    ClassicPenaltiesShootout,
    GoalkeeperPenaltyChallenge,
    ShooterPenaltyChallenge,
    TutorialAction,
    TutorialFinalMatch,
    KickToTargets,
    KickBalls,
    Classic7vs7Challenge,
    RegularMatch = Classic7vs7
}
