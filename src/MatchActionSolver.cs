using UnityEngine;

/// <summary>
/// Settles contested actions by a roll against the players' stats: each test takes the chance of
/// success from the acting player's skill against the opponent's, and succeeds when
/// RandomTable.GetRandom() falls below it.
/// </summary>
public static class MatchActionSolver
{
    /// <summary>
    /// Precision lost with distance: none up to 10 m, then 0.1 for every 7.5 m, capped at 0.4 from
    /// 40 m.
    /// </summary>
    public static float GetPrecisionMalusByDistanceToGoal(float distance)
    {
        return Mathf.Clamp((distance - 10f) / 30f * 0.4f, 0f, 0.4f);
    }

    /// <summary>
    /// Steal chance: the stealer's defense chance (0.25 to 0.5), plus half the gap between its
    /// defense and the carrier's dribbling.
    /// </summary>
    public static bool CanStealBall(PlayerLogic stealer, PlayerLogic carrier)
    {
        PlayerProps s = stealer.GetProps();
        PlayerProps c = carrier.GetProps();
        float chance = Mathf.Clamp01(s.GetDefenseSkillChance() + (s.GetDefenseSkillN() - c.GetDribblingSkillN()) * 0.5f);
        return RandomTable.GetRandom() < chance;
    }

    /// <summary>
    /// Tackle chance: the tackler's defense chance, plus half the gap between its defense and the
    /// target's physique.
    /// </summary>
    public static bool CanTacklePlayer(PlayerLogic tackler, PlayerLogic target)
    {
        PlayerProps t = tackler.GetProps();
        PlayerProps o = target.GetProps();
        float chance = Mathf.Clamp01(t.GetDefenseSkillChance() + (t.GetDefenseSkillN() - o.GetPhysicSkillN()) * 0.5f);
        return RandomTable.GetRandom() < chance;
    }

    /// <summary>
    /// Open-play save: even at equal skill, the keeper's edge over the shooter's force decides,
    /// less for a harder shot and a special action's bonus.
    /// </summary>
    public static bool GoalKeeperCanCatchOrBounce(PlayerProps goalKeeper, PlayerProps shooter, float forceNorm, float shootSkillBonus)
    {
        float chance = Mathf.Clamp01(0.5f + goalKeeper.GetGoalKeeperSkillNorm() - shooter.GetShootForceN() - 0.25f * forceNorm - shootSkillBonus);
        return RandomTable.GetRandom() < chance;
    }

    /// <summary>
    /// Penalty save: the keeper's penalty skill against the shooter's; shots in the top row or a
    /// side column, and curled shots, are harder to stop.
    /// </summary>
    public static bool GoalKeeperCanCatchOrBouncePenalty(PlayerProps goalKeeper, PlayerProps shooter, GoalCol col, GoalRow row, float forceNorm, float magnusSpeedNormalized)
    {
        float chance = 0.5f + goalKeeper.GetGoalKeeperPenaltySkillNorm() - shooter.GetPenaltyShootSkillLevelNorm();
        if (row == GoalRow.Top)
        {
            chance -= 0.15f;
        }
        if (col == GoalCol.Left || col == GoalCol.Right)
        {
            chance -= 0.15f;
        }
        chance -= 0.1f * forceNorm + 0.1f * Mathf.Abs(magnusSpeedNormalized);
        return RandomTable.GetRandom() < Mathf.Clamp01(chance);
    }

    /// <summary>
    /// Whether a keeper who reaches the ball holds it (else it bounces off): the keeper's catch
    /// probability, lowered for balls faster than 40.
    /// </summary>
    public static bool GoalKeeperCatchBall(PlayerProps goalKeeper, BallInfo ballInfo)
    {
        float speed = ballInfo.velocity.magnitude;
        float chance = goalKeeper.GetGoalKeeperCatchBallProb() * Mathf.Clamp01(40f / Mathf.Max(speed, 1f));
        return RandomTable.GetRandom() < chance;
    }

    /// <summary>
    /// A keeper of intuition level n picks the right side among 6 - n choices: one in five at
    /// level 1, always at level 5.
    /// </summary>
    public static bool PenaltyIntuitionCorrectGuess(PlayerProps goalKeeper)
    {
        int level = (int)goalKeeper.GetGoalKeeperPenaltyIntuitionLevel() + 1;
        return RandomTable.GetRandom() < 1f / (6 - level);
    }
}
