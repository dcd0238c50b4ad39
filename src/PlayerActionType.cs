/// <summary>
/// Actions a player or goalkeeper can perform, from idle and passing to celebrations and goalkeeper
/// reactions.
/// </summary>
public enum PlayerActionType
{
    Idle,
    Exhausted,
    Stunned,
    KickToGoal,
    PassBall,
    PassBallGlobe,
    Tackle,
    Dribble,
    Celebrate,
    AttemptSteal,
    RunToDir,
    ShortSprint,
    WaitPassBall,
    WaitTime,
    Defeat,
    ThrowIn,
    FallDown,
    PenaltyKick,
    Injured,
    CupCelebration,
    SpecialKick,
    GoalKeeperReaction,
    GoalKeeperManualReaction,
    GoalKeeperMoveToCenter,
    GoalKeeperThrowBall,
    GoalKeeperTaunt,
    GoalKeeperCatchBall,
    GoalKeeperWalkLateralToPoint,
    /// <summary>
    /// Alias sharing value 22 with GoalKeeperManualReaction, so the two compare equal and ToString
    /// may give either name.
    /// </summary>
    GoalKeeperReactionHumanOnPenalty = GoalKeeperManualReaction,
    /// <summary>
    /// Alias of CupCelebration, sharing its value 19.
    /// </summary>
    CupCelebrate = CupCelebration
}

public static class PlayerAnims
{
    public const string PenaltyKick = "penaltyKick";
}
