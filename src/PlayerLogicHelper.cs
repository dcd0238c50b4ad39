/*
 * Static lookups that pick one player, or a list of players, out of a team's roster for the AI and
 * input code. There is no stored state. Each call reads the roster again through Team.GetPlayers
 * and scans it in array order. Many searches skip players who are not playing in the field and
 * players in an optional exclusion list. Positions come from the players, from the Ball and Field
 * singletons and from the input manager. Ties go to the first qualifying player in array order,
 * because candidates replace the best only on a strictly better score.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerLogicHelper
{
    /// <summary>
    /// Maps a PlayerLogicType to one of the selectors below and passes the exclusion list along.
    /// The GoalKeeper case ignores excludeList. Any type without a case gives null.
    /// </summary>
    public static PlayerLogic FindPlayer(Team team, PlayerLogicType plt, List<PlayerLogic> excludeList = null)
    {
        switch (plt)
        {
            case PlayerLogicType.RandomFieldPlayer:
                return GetRandomPlayer(team, excludeList);
            case PlayerLogicType.Attacker:
                return GetAttacker(team, excludeList);
            case PlayerLogicType.Defender:
                return GetDefender(team, excludeList);
            case PlayerLogicType.GoalKeeper:
                return team.GetGoalKeeper();
            case PlayerLogicType.ClosestPlayerToBall:
                return GetClosestPlayerToBall(team, excludeList);
            case PlayerLogicType.FarthestPlayerToBall:
                return GetFarthestPlayerToBall(team, excludeList);
        }
        return null;
    }

    /// <summary>
    /// Tries up to 10 random roster indices and returns the first drawn player who is in the field
    /// and not excluded. If all 10 draws miss, it falls back to the first qualifying player in
    /// array order. It logs a warning and returns null when nobody qualifies.
    /// </summary>
    public static PlayerLogic GetRandomPlayer(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        int count = 0;
        do
        {
            // The draw count is capped at 10 so the loop always ends, even when few or no players
            // qualify.
            int idx = RandomTable.GetRandom(0, pv.Length);
            if (pv[idx].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[idx]))
                {
                    return team.GetPlayers()[idx];
                }
            }
            count++;
        } while (count < 10);

        // extra check just in case we keep getting goalkeepers
        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    return pv[i];
                }
            }
        }

        Debug.LogWarning("GetRandomPlayer is returning null");
        return null;
    }

    /// <summary>
    /// Walks the roster from the end. With 5 players, i = 1 reads pv[4] and i = 5 reads pv[0]. The
    /// last qualifying player in array order is returned, or null when none qualifies.
    /// </summary>
    public static PlayerLogic GetRandomForwardPlayer(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        for(int i= 1;i<= pv.Length;i++)
        {
            if (pv[pv.Length - i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[pv.Length - i]))
                {
                    return pv[pv.Length - i];
                }
            }
        }
       
        return null;
    }

    /// <summary>
    /// Returns the first in-field, non-excluded player in array order, or null when there is none.
    /// </summary>
    public static PlayerLogic GetRandomDefenderPlayer(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    return pv[i];
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Plain index into the roster; the caller must pass a valid index.
    /// </summary>
    public static PlayerLogic GetPlayerByIdx(Team team, int idx)
    {
        PlayerLogic[] pv = team.GetPlayers();

        return pv[idx];
    }

    /// <summary>
    /// Nearest in-field teammate to playerRef by 3D distance. The reference player and excluded
    /// players are skipped. It returns null when playerRef is null or nobody qualifies.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToPlayer(Team team, PlayerLogic playerRef, List<PlayerLogic> excludeList = null)
    {
        if (playerRef == null)
        {
            return null;
        }

        PlayerLogic[] pv = team.GetPlayers();

        // Starting at float.MaxValue lets the first qualifying player always become the closest.
        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 pvRefPos = playerRef.Position;

        for (int i = 0; i < pv.Length; i++)
        {
            if (playerRef == pv[i])
            {
                continue;
            }

            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    float dist = Vector3.Distance(pvRefPos, pv[i].Position);
                    if (dist < clostestDist)
                    {
                        clostestDist = dist;
                        pvClosest = pv[i];
                    }
                }
            }
        }
        return pvClosest;
    }

    /// <summary>
    /// First in-field player whose type is Fwd and who is not excluded, in array order, or null
    /// when there is none.
    /// </summary>
    public static PlayerLogic GetAttacker(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].GetPlayerType() == PlayerType.Fwd && pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    return pv[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as GetAttacker, but for players of type Def.
    /// </summary>
    public static PlayerLogic GetDefender(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].GetPlayerType() == PlayerType.Def && pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    return pv[i];
                }
            }
        }
        return null;
    }


    /// <summary>
    /// In-field teammate at the largest distance from playerRef. This overload takes no exclusion
    /// list.
    /// </summary>
    public static PlayerLogic GetFarthestPlayerToPlayer(Team team, PlayerLogic playerRef)
    {
        if (playerRef == null)
        {
            return null;
        }

        PlayerLogic[] pv = team.GetPlayers();

        // float.MinValue is the most negative float, so any real distance, even 0, beats it and
        // the first in-field player becomes a candidate.
        float maxdist = float.MinValue;
        PlayerLogic pvClosest = null;
        Vector3 pvRefPos = playerRef.Position;

        for (int i = 0; i < pv.Length; i++)
        {
            if (playerRef == pv[i])
            {
                continue;
            }

            if (pv[i].IsPlayingInField())
            {
                float dist = Vector3.Distance(pvRefPos, pv[i].Position);
                if (dist > maxdist)
                {
                    maxdist = dist;
                    pvClosest = pv[i];
                }
            }
        }

        return pvClosest;
    }

    /// <summary>
    /// Nearest in-field, non-excluded player to a point. minDistance acts as an upper limit on the
    /// accepted distance. With minDistance 5, a player 4 away can win and one 6 away is ignored.
    /// With the default float.MaxValue, no limit applies.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToPoint(Team team, Vector3 point, float minDistance = float.MaxValue, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    float dist = Vector3.Distance(point, pv[i].Position);
                    // Both tests must hold: strictly closer than the best so far, and not farther
                    // than minDistance, so a distance equal to minDistance is still accepted.
                    if (dist < clostestDist && dist <= minDistance)
                    {
                        clostestDist = dist;
                        pvClosest = pv[i];
                    }
                }
            }
        }
        return pvClosest;
    }

    /// <summary>
    /// Picks a penalty shooter by type priority: the first in-field Fwd, then the first in-field
    /// Mid, then the first in-field Def. Each pass scans the whole roster before the next type is
    /// tried.
    /// </summary>
    public static PlayerLogic GetBestPenaltyShooterInField(Team team)
    {
        PlayerLogic[] pv = team.GetPlayers();

        if (pv == null)
        {
            // With no roster array, the goalkeeper is returned instead.
            return team.GetGoalKeeper();
        }

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].GetPlayerType() == PlayerType.Fwd && pv[i].IsPlayingInField())
            {
                return pv[i];
            }
        }
        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].GetPlayerType() == PlayerType.Mid && pv[i].IsPlayingInField())
            {
                return pv[i];
            }
        }
        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].GetPlayerType() == PlayerType.Def && pv[i].IsPlayingInField())
            {
                return pv[i];
            }
        }
        // When no outfield type matched, the last roster entry is returned whatever its state.
        return pv[pv.Length - 1];
    }

    /// <summary>
    /// Finds the teammate standing nearest to the current ball holder, using transform positions.
    /// Every roster entry except the holder is a candidate, with no in-field check. It returns null
    /// when the team has no holder.
    /// </summary>
    public static PlayerLogic GetLatestPlayerThatHadTheBall(Team team)
    {
        PlayerLogic[] pv = team.GetPlayers();
        PlayerLogic playerWithBall = team.GetPlayerWithBall();
        if (playerWithBall == null)
        {
            return null;
        }

        Vector3 ballPos = playerWithBall.transform.position;
        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i] != playerWithBall)
            {
                float dist = Vector3.Distance(ballPos, pv[i].transform.position);
                if (dist < clostestDist)
                {
                    clostestDist = dist;
                    pvClosest = pv[i];
                }
            }
        }

        return pvClosest;
    }

    /// <summary>
    /// Returns the team's ball holder directly unless that holder is excluded. Otherwise it returns
    /// the in-field, non-excluded player nearest to Ball.Instance, or null when nobody qualifies.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToBall(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        PlayerLogic playerWithBall = team.GetPlayerWithBall();
        if (playerWithBall != null)
        {
            // The holder is returned without an in-field check, so any player the team reports as
            // holding the ball wins.
            if (excludeList == null || !excludeList.Contains(playerWithBall))
            {
                return playerWithBall;
            }
        }

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 ballPos = Ball.Instance.transform.position;

        if (pv != null)     // found to be null after scoring a goal
        {
            for (int i = 0; i < pv.Length; i++)
            {
                if (pv[i].IsPlayingInField())
                {
                    if (excludeList == null || !excludeList.Contains(pv[i]))
                    {
                        float dist = Vector3.Distance(ballPos, pv[i].Position);
                        if (dist < clostestDist)
                        {
                            clostestDist = dist;
                            pvClosest = pv[i];
                        }
                    }
                }
            }
        }

        return pvClosest;
    }


    /// <summary>
    /// Nearest in-field, non-excluded player who is behind the ball along z: greater z than the
    /// ball for Team1, smaller z for Team2.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToBallInDefense(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 ballPos = Ball.Instance.transform.position;

        TeamSide teamSide = team.GetTeamSide();

        if (pv != null)     // found to be null after scoring a goal
        {
            for (int i = 0; i < pv.Length; i++)
            {
                if (pv[i].IsPlayingInField())
                {
                    if (excludeList == null || !excludeList.Contains(pv[i]))
                    {
                        // The two side branches are mirror images. A player level with the ball on
                        // z (equal z) passes neither test.
                        if (teamSide == TeamSide.Team1 && pv[i].Position.z > ballPos.z)
                        {
                            float dist = Vector3.Distance(ballPos, pv[i].Position);
                            if (dist < clostestDist)
                            { 
                                clostestDist = dist;
                                pvClosest = pv[i];
                            }
                        }
                        else if (teamSide == TeamSide.Team2 && pv[i].Position.z < ballPos.z)
                        {
                            float dist = Vector3.Distance(ballPos, pv[i].Position);
                            if (dist < clostestDist)
                            {
                                clostestDist = dist;
                                pvClosest = pv[i];
                            }
                        }
                    }
                }
            }
            
            // in case we can't find anybody then just return closest player to ball
            if(pvClosest == null)
            {
                // The fallback also returns the ball holder first, so the result may be on the
                // wrong side of the ball. When pv is null this fallback is not reached and null is
                // returned.
                return GetClosestPlayerToBall(team, excludeList);
            }
        }

        return pvClosest;
    }

    /// <summary>
    /// Overload with a single excluded player. Candidates must also be idle or performing basic
    /// actions, and the side test allows a 5 unit margin.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToBallInDefense(Team team, PlayerLogic excludePlayer)
    {
        PlayerLogic[] pv = team.GetPlayers();

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 ballPos = Ball.Instance.transform.position;

        TeamSide teamSide = team.GetTeamSide();

        if (pv != null)     // found to be null after scoring a goal
        {
            for (int i = 0; i < pv.Length; i++)
            {
                if (pv[i].IsPlayingInField() && excludePlayer != pv[i] && pv[i].IsIdleOrPerformingBasicActions())
                {
                    // The 5 unit margin lets slightly advanced players count. For Team1 with the
                    // ball at z 20, a player at z 16 passes (16 + 5 = 21 > 20), while one at z 14
                    // (19) does not.
                    if (teamSide == TeamSide.Team1 && (pv[i].Position.z + 5f) > ballPos.z)
                    {
                        float dist = Vector3.Distance(ballPos, pv[i].Position);
                        if (dist < clostestDist)
                        {
                            clostestDist = dist;
                            pvClosest = pv[i];
                        }
                    }
                    else if (teamSide == TeamSide.Team2 && (pv[i].Position.z - 5f) < ballPos.z)
                    {
                        float dist = Vector3.Distance(ballPos, pv[i].Position);
                        if (dist < clostestDist)
                        {
                            clostestDist = dist;
                            pvClosest = pv[i];
                        }
                    }
                }
            }

            // in case we can't find anybody then just return closest player to ball
            if (pvClosest == null)
            {
                // This resolves to the three-argument GetClosestPlayerToBall with includeGK false,
                // so a goalkeeper holding the ball is not returned directly there.
                return GetClosestPlayerToBall(team, excludePlayer);
            }
        }

        return pvClosest;
    }

    /// <summary>
    /// Like GetClosestPlayerToBall, but roster candidates must also report CanReceiveNewAction. The
    /// ball holder is still returned first without that check, unless excluded.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToBallToAssignAction(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        PlayerLogic playerWithBall = team.GetPlayerWithBall();
        if (playerWithBall != null)
        {
            if (excludeList == null || !excludeList.Contains(playerWithBall))
            {
                return playerWithBall;
            }
        }

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 ballPos = Ball.Instance.transform.position;

        if (pv != null)     // found to be null after scoring a goal
        {
            for (int i = 0; i < pv.Length; i++)
            {
                if (pv[i].IsPlayingInField())
                {
                    if (excludeList == null || !excludeList.Contains(pv[i]))
                    {
                        if (pv[i].CanReceiveNewAction())
                        {
                            float dist = Vector3.Distance(ballPos, pv[i].Position);
                            if (dist < clostestDist)
                            {
                                clostestDist = dist;
                                pvClosest = pv[i];
                            }
                        }
                    }
                }
            }
        }

        return pvClosest;
    }

    /// <summary>
    /// Returns the ball holder when it is not excludePlayer, and when it is not a goalkeeper or
    /// includeGK is set. Otherwise it returns the nearest in-field player to the ball other than
    /// excludePlayer. When includeGK is set, the team's goalkeeper is then compared too and wins
    /// only when strictly closer.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToBall(Team team, PlayerLogic excludePlayer, bool includeGK = false)
    {
        PlayerLogic[] pv = team.GetPlayers();
        
        PlayerLogic playerWithBall = team.GetPlayerWithBall();
        if (playerWithBall != null && excludePlayer != playerWithBall)
        {
            // With includeGK false, a goalkeeper holding the ball is skipped here and the distance
            // search below runs instead.
            if((includeGK && playerWithBall.IsGoalKeeper()) || (!playerWithBall.IsGoalKeeper()))
            {
               return playerWithBall;
            }
        }

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 ballPos = Ball.Instance.transform.position;

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].IsPlayingInField() && excludePlayer != pv[i])
            {
                float dist = Vector3.Distance(ballPos, pv[i].Position);
                if (dist < clostestDist)
                {
                    clostestDist = dist;
                    pvClosest = pv[i];
                }
            }
        }

        if (includeGK)
        {
            var goalKeeper = team.GetGoalKeeper();
            if (goalKeeper != excludePlayer)
            {
                float dist = Vector3.Distance(ballPos, goalKeeper.Position);
                if (dist < clostestDist)
                {
                    clostestDist = dist;
                    pvClosest = goalKeeper;
                }
            }
        }

        return pvClosest;
    }

    /// <summary>
    /// Farthest in-field, non-excluded player from the ball. The best starts at 0 and needs a
    /// strictly larger distance, so a player exactly on the ball position can never be chosen and
    /// the result is null when that is the only candidate.
    /// </summary>
    public static PlayerLogic GetFarthestPlayerToBall(Team team, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();

        float farthestDist = 0f;
        PlayerLogic pvfarthest = null;
        Vector3 ballPos = Ball.Instance.transform.position;

        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].IsPlayingInField())       
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    float dist = Vector3.Distance(ballPos, pv[i].Position);
                    if (dist > farthestDist)
                    {
                        farthestDist = dist;
                        pvfarthest = pv[i];
                    }
                }
            }
        }

        return pvfarthest;
    }

    /// <summary>
    /// Nearest player to pos by transform position, over the whole roster with no in-field check.
    /// Players farther than maxDistance are skipped; a distance equal to maxDistance still counts.
    /// With includeGoalKeeper false, players of type Gk are skipped.
    /// </summary>
    public static PlayerLogic GetClosestPlayer(Team team, Vector3 pos, bool includeGoalKeeper = true, float maxDistance = float.MaxValue)
    {
        PlayerLogic[] pv = team.GetPlayers();

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;

        float distance;
        for (int i = 0; i < pv.Length; i++)
        {
            distance = Vector3.Distance(pos, pv[i].transform.position);

            if (distance > maxDistance || (!includeGoalKeeper && pv[i].GetPlayerType() == PlayerType.Gk))    // goalkeeper is not in the field and doesn't play in the penalty kick
            {
                continue;
            }
            if (distance < clostestDist)
            {
                clostestDist = distance;
                pvClosest = pv[i];
            }
        }
        return pvClosest;
    }

    /// <summary>
    /// Nearest teammate to playerRef, measured from playerRef.Position to each transform position.
    /// The candidate must be in the field and not excluded, and players of type Gk count only when
    /// includeGoalKeeper is set.
    /// </summary>
    public static PlayerLogic GetClosestPlayer(PlayerLogic playerRef, Team team, List<PlayerLogic> excludeList = null, bool includeGoalKeeper = false)
    {
        PlayerLogic[] pv = team.GetPlayers();

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;

        float distance;

        for (int i = 0; i < pv.Length; i++)
        {
            if (playerRef == pv[i])
            {
                continue;
            }

            distance = Vector3.Distance(playerRef.Position, pv[i].transform.position);
            // The distance test runs first, so the type and exclusion tests only happen for
            // players nearer than the current best.
            if (distance < clostestDist && pv[i].IsPlayingInField())
            {
                if (includeGoalKeeper || pv[i].GetPlayerType() != PlayerType.Gk)             // penalty kick
                {
                    if (excludeList == null || !excludeList.Contains(pv[i]))
                    {
                        clostestDist = distance;
                        pvClosest = pv[i];
                    }
                }
            }
        }
        return pvClosest;
    }

    /// <summary>
    /// Returns the player, goalkeeper included, nearest to the field point under the mouse within
    /// maxDistance, which defaults to 3 units.
    /// </summary>
    public static PlayerLogic GetPlayerCloserToMousePos(Team team, float maxDistance = 3f)
    {
        Vector3 pos = InputManager.Instance.GetFieldPositionBelowMouse();
        // An x of float.MaxValue is treated as "no field position under the mouse", and null is
        // returned.
        if (pos.x != float.MaxValue)
        {
            return GetClosestPlayer(team, pos, true, maxDistance);
        }
        return null;
    }

    /// <summary>
    /// Nearest player of the opposing team to playerRef, over the whole opposing roster with no
    /// in-field check.
    /// </summary>
    public static PlayerLogic GetClosestPlayerToPlayerOtherTeam(PlayerLogic playerRef)
    {
        Team team = playerRef.GetTeam().GetOpposingTeam();
        PlayerLogic[] pv = team.GetPlayers();

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 pvRefPos = playerRef.Position;
        for (int i = 0; i < pv.Length; i++)
        {
            float distance = Vector3.Distance(pvRefPos, pv[i].Position);
            if (distance < clostestDist)
            {
                clostestDist = distance;
                pvClosest = pv[i];
            }
        }

        return pvClosest;
    }

    /// <summary>
    /// Nearest opponent ahead of playerRef along z: smaller z for a Team1 player, larger z for a
    /// Team2 player. It falls back to the nearest opponent anywhere when none is ahead.
    /// </summary>
    public static PlayerLogic GetClosestPlayerInFrontOfPlayerOtherTeam(PlayerLogic playerRef)
    {
        Team team = playerRef.GetTeam().GetOpposingTeam();
        TeamSide teamSide = playerRef.GetTeamSide();
        PlayerLogic[] pv = team.GetPlayers();

        float clostestDist = float.MaxValue;
        PlayerLogic pvClosest = null;
        Vector3 pvRefPos = playerRef.Position;
        for (int i = 0; i < pv.Length; i++)
        {
            float distance = Vector3.Distance(pvRefPos, pv[i].Position);
            // The best distance only changes when the side test also passes, so an opponent behind
            // never blocks a farther one ahead.
            if (distance < clostestDist)
            {
                if (teamSide == TeamSide.Team1 && pv[i].Position.z < pvRefPos.z)
                { 
                    clostestDist = distance;
                    pvClosest = pv[i];
                }
                else if (teamSide == TeamSide.Team2 && pv[i].Position.z > pvRefPos.z)
                {
                    clostestDist = distance;
                    pvClosest = pv[i];
                }
            }
        }

        return pvClosest != null ? pvClosest : GetClosestPlayerToPlayerOtherTeam(playerRef); // fallback
    }


    /// <summary>
    /// Chooses a teammate to cover field position ppt. It first maps ppt to the diagonally opposite
    /// slot, then tries slots in widening circles around that slot, and finally takes anyone in the
    /// field who is not excluded. For example, ppt LD maps to RF. The search then tries an RF
    /// player, then MF, then LF. No pass in the fourth stage applies to RF, so the last resort is
    /// the first in-field, non-excluded player.
    /// </summary>
    public static PlayerLogic GetPlayerCloseToFieldPosition(Team team, FieldPosition ppt, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] pv = team.GetPlayers();
        // LD is only the default for a ppt value that none of the six cases handle.
        FieldPosition oppositeSide = FieldPosition.LD;
        // find opposite side
        switch (ppt)
        {
            case FieldPosition.LD:
                oppositeSide = FieldPosition.RF;
                break;
            case FieldPosition.MD:
                oppositeSide = FieldPosition.MF;
                break;
            case FieldPosition.RD:
                oppositeSide = FieldPosition.LF;
                break;
            case FieldPosition.LF:
                oppositeSide = FieldPosition.RD;
                break;
            case FieldPosition.MF:
                oppositeSide = FieldPosition.MD;
                break;
            case FieldPosition.RF:
                oppositeSide = FieldPosition.LD;
                break;
        }

        // 1st check opposite side
        for (int i = 0; i < pv.Length; i++)
        {
            // An excluded player in the opposite slot does not stop the loop; the scan moves on to
            // later players.
            if (pv[i].IsPlayingInField() && pv[i].GetFieldPosition() == oppositeSide)
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    return pv[i];
                }
                
            }
        }

        // find sides on opposite corner
        for (int i = 0; i < pv.Length; i++)
        {
            // Each pass returns the first roster match in array order, not the nearest by
            // distance.
            FieldPosition pp = pv[i].GetFieldPosition();
            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    if ((oppositeSide == FieldPosition.LD && pp == FieldPosition.MD) ||     // LD and RD close to MD
                        (oppositeSide == FieldPosition.MD && pp == FieldPosition.LD) ||     // MD and LD, RD close to MD
                        (oppositeSide == FieldPosition.MD && pp == FieldPosition.RD) ||     // MD and LD, RD close to MD
                        (oppositeSide == FieldPosition.RD && pp == FieldPosition.MD) ||     // RD and MD close to RD
                        (oppositeSide == FieldPosition.LF && pp == FieldPosition.MF) ||     // LF and RF close to MF
                        (oppositeSide == FieldPosition.MF && pp == FieldPosition.LF) ||     // MF and LF, RF close to MF
                        (oppositeSide == FieldPosition.MF && pp == FieldPosition.RF) ||     // MF and LF, RF close to MF
                        (oppositeSide == FieldPosition.RF && pp == FieldPosition.MF))       // RF and MF close to RF

                    {
                        return pv[i];
                    }
                }
            }
        }

        // find sides on same corner (delver deep back or forward)
        for (int i = 0; i < pv.Length; i++)
        {
            FieldPosition pp = pv[i].GetFieldPosition();
            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    // This stage only covers the wide slots: LD with RD and LF with RF. MD and MF
                    // get no match here.
                    if ((oppositeSide == FieldPosition.LD && pp == FieldPosition.RD) ||     // LD and RD will close
                        (oppositeSide == FieldPosition.RD && pp == FieldPosition.LD) ||     // RD and LD will close
                        (oppositeSide == FieldPosition.LF && pp == FieldPosition.RF) ||     // LF and RF will close
                        (oppositeSide == FieldPosition.RF && pp == FieldPosition.LF))       // RF and LF will close
                    {
                        return pv[i];
                    }
                }
            }
        }


        // find sides on same corner (delver medium)
        // This will get closest player when a team is in difficulty (RD/LD different sides)
        for (int i = 0; i < pv.Length; i++)
        {
            FieldPosition pp = pv[i].GetFieldPosition();
            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    // This stage pairs each defensive slot with the forward slot on the same side.
                    // It has no rule when the opposite slot is a forward slot.
                    if ((oppositeSide == FieldPosition.LD && pp == FieldPosition.LF) ||     // LD and LF will close
                        (oppositeSide == FieldPosition.RD && pp == FieldPosition.RF) ||     // RD and RF will close
                        (oppositeSide == FieldPosition.MD && pp == FieldPosition.MF))       // MD and MF will close
                    {
                        return pv[i];
                    }
                }
            }
        }

        // last resort find first active player on team
        for (int i = 0; i < pv.Length; i++)
        {
            if (pv[i].IsPlayingInField())
            {
                if (excludeList == null || !excludeList.Contains(pv[i]))
                {
                    return pv[i];
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Nearest in-field teammate of player within maxDistance, whose position lies inside the
    /// field. It can be limited to teammates whose action is finished or idle, and one player can
    /// be excluded.
    /// </summary>
    public static PlayerLogic GetClosestTeamPlayer(PlayerLogic player, float maxDistance, bool mustBeIdle = false, PlayerLogic excludePlayer = null)
    {
        PlayerLogic[] players = player.GetTeam().GetPlayers();
        PlayerLogic closestPlayer = null;
        float closestDistance = 0f;

        // Comparing squared distances avoids a square root: maxDistance 3 gives a limit of 9, so a
        // teammate 2.9 away (8.41) passes and one 3 away (9) does not.
        float max = maxDistance * maxDistance;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == player || !players[i].IsPlayingInField() || !Field.Instance.IsPositionInField(players[i].Position))
            {
                continue;
            }
            if (mustBeIdle && !players[i].IsActionFinishedOrIdle())
            {
                continue;
            }

            float distanceSqr = (players[i].Position - player.Position).sqrMagnitude;

            if (distanceSqr < max)
            {
                // set closest team player in range
                if (distanceSqr < closestDistance || closestPlayer == null)
                {
                    if (excludePlayer == null || excludePlayer != players[i])
                    {
                        closestDistance = distanceSqr;
                        closestPlayer = players[i];
                    }
                }
            }
        }
        return closestPlayer;
    }

    /// <summary>
    /// Nearest teammate ahead of player along z, within maxDistance and inside the field. The
    /// teammate must be able to receive a new action, and excludePlayer is skipped.
    /// </summary>
    public static PlayerLogic GetClosestTeamPlayerInFrontOfMe(PlayerLogic player, float maxDistance, PlayerLogic excludePlayer = null)
    {
        PlayerLogic[] players = player.GetTeam().GetPlayers();
        PlayerLogic closestPlayer = null;
        float closestDistance = 0f;
        float squaredMaxDistance = maxDistance * maxDistance;

        bool sideIsRight = player.GetTeamSide() == TeamSide.Team1;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == player || !players[i].IsPlayingInField() || !players[i].CanReceiveNewAction() || !Field.Instance.IsPositionInField(players[i].Position))
            {
                continue;
            }
            // For Team1 a teammate is kept only when his z is at least 2 below this player's. With
            // this player at z 10, a teammate at z 8 is kept and one at z 9 is skipped.
            if (sideIsRight && player.Position.z < players[i].Position.z + 2f)
            {
                continue;
            }
            // For Team2 the test is mirrored. A teammate is kept when his z is at least this
            // player's z plus 2, so with this player at z 10, a teammate at z 12 is kept.
            if (!sideIsRight && player.Position.z > players[i].Position.z - 2f)
            {
                continue;
            }
            float distanceSqr = (players[i].Position - player.Position).sqrMagnitude;

            if (distanceSqr < squaredMaxDistance)
            {
                // set closest team player in range
                if (distanceSqr < closestDistance || closestPlayer == null)
                {
                    if (excludePlayer == null || excludePlayer != players[i])
                    {
                        closestDistance = distanceSqr;
                        closestPlayer = players[i];
                    }
                }
            }
        }
        return closestPlayer;
    }


    /// <summary>
    /// Same search as GetClosestTeamPlayer, but with an exclusion list. The list is checked after
    /// the distance test, so a nearer excluded teammate does not block a farther one.
    /// </summary>
    public static PlayerLogic GetClosestTeamPlayerExludeList(PlayerLogic player, float maxDistance, bool mustBeIdle = false, List<PlayerLogic> excludeList = null)
    {
        PlayerLogic[] players = player.GetTeam().GetPlayers();
        PlayerLogic closestPlayer = null;
        float closestDistance = 0f;

        float max = maxDistance * maxDistance;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == player || !players[i].IsPlayingInField() || !Field.Instance.IsPositionInField(players[i].Position))
            {
                continue;
            }
            if (mustBeIdle && !players[i].IsActionFinishedOrIdle())
            {
                continue;
            }

            float distanceSqr = (players[i].Position - player.Position).sqrMagnitude;

            if (distanceSqr < max)
            {
                // set closest team player in range
                if (distanceSqr < closestDistance || closestPlayer == null)
                {
                    if (excludeList == null || !excludeList.Contains(players[i]))
                    {
                        closestDistance = distanceSqr;
                        closestPlayer = players[i];
                    }
                }
            }
        }
        return closestPlayer;
    }

    /// <summary>
    /// Nearest opposing player within maxDistance, using squared distances, over the whole opposing
    /// roster with no in-field check. It can be limited to opponents whose action is finished or
    /// idle.
    /// </summary>
    public static PlayerLogic GetClosestOpponentTeamPlayer(PlayerLogic player, float maxDistance, bool mustBeIdle = false)
    {
        PlayerLogic[] players = player.GetTeam().GetOpposingTeam().GetPlayers();
        PlayerLogic closestPlayer = null;
        float closestDistance = 0f;

        float max = maxDistance * maxDistance;
        for (int i = 0; i < players.Length; i++)
        {
            if (mustBeIdle && !players[i].IsActionFinishedOrIdle())
            {
                continue;
            }

            float distanceSqr = (players[i].Position - player.Position).sqrMagnitude;
            if (distanceSqr < max)
            {
                // set closest opponent player in range
                if (distanceSqr < closestDistance || closestPlayer == null)
                {
                    closestDistance = distanceSqr;
                    closestPlayer = players[i];
                }
            }
        }
        return closestPlayer;
    }

    /// <summary>
    /// Like GetClosestOpponentTeamPlayer, but the opponent must also lie within maxAngle of
    /// player's forward direction. The angle is only computed for opponents nearer than the current
    /// best.
    /// </summary>
    public static PlayerLogic GetClosestOpponentTeamPlayerInLineOfSight(PlayerLogic player, float maxDistance, float maxAngle = 30f, bool mustBeIdle = false)
    {
        PlayerLogic[] players = player.GetTeam().GetOpposingTeam().GetPlayers();
        PlayerLogic closestPlayer = null;
        float closestDistance = 0f;

        float max = maxDistance * maxDistance;
        for (int i = 0; i < players.Length; i++)
        {
            if (mustBeIdle && !players[i].IsActionFinishedOrIdle())
            {
                continue;
            }

            float distanceSqr = (players[i].Position - player.Position).sqrMagnitude;
            if (distanceSqr < max)
            {
                // set closest opponent player in range
                if (distanceSqr < closestDistance || closestPlayer == null)
                {
                    Vector3 playerDirection = (players[i].Position - player.Position).normalized;
                    // Vector3.Angle is unsigned. The normalized value must fall strictly between
                    // -maxAngle and maxAngle; with the default 30, an angle of exactly 30 is
                    // rejected.
                    float angle = AngleUtil.Normalize(Vector3.Angle(player.transform.forward, playerDirection));

                    if (-maxAngle < angle && angle < maxAngle)
                    {
                        closestDistance = distanceSqr;
                        closestPlayer = players[i];
                    }
                }
            }
        }
        return closestPlayer;
    }

    /// <summary>
    /// Picks a teammate within maxDistance, scoring each one by its distance plus a penalty for how
    /// close its nearest opponent is. The lowest score wins. The player himself is skipped, and
    /// there is no in-field check.
    /// </summary>
    public static PlayerLogic GetClosestTeamPlayerWithoutNearOpponent(PlayerLogic player, float maxDistance, bool mustBeIdle = false)
    {
        PlayerLogic[] players = player.GetTeam().GetPlayers();
        PlayerLogic closestPlayer = null;
        float closestDistance = 0f;

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == player)
            {
                continue;
            }
            if (mustBeIdle && !players[i].IsActionFinishedOrIdle())
            {
                continue;
            }

            float distance = (players[i].Position - player.Position).magnitude;
            if (distance < maxDistance)
            {
                // set closest team player in range
                if (distance < closestDistance || closestPlayer == null)
                {
                    // The opponent search reuses maxDistance as its range. With no opponent in
                    // range the distance becomes float.MaxValue, and the penalty below drops to 0.
                    PlayerLogic closestOpponent = GetClosestOpponentTeamPlayer(players[i], maxDistance);
                    float opponentDistance = closestOpponent != null ? (players[i].Position - closestOpponent.Position).magnitude : float.MaxValue;

                    // Mathf.Lerp clamps its factor to 0..1, so the penalty runs from 10 with the
                    // opponent on top of the teammate down to 0 at 5 units or more. A teammate 8
                    // away with an opponent 2.5 away scores 8 + 5 = 13. A teammate 11 away with no
                    // opponent in range scores 11 and is preferred.
                    float opponentDistanceLerp = Mathf.Lerp(10f, 0f, opponentDistance / 5f);        // add more distance factor the closer the opponent get (0 to 5)

                    if (distance + opponentDistanceLerp < closestDistance || closestPlayer == null)
                    {
                        closestDistance = (distance + opponentDistanceLerp);
                        closestPlayer = players[i];
                    }
                }
            }
        }
        return closestPlayer;
    }

    /// <summary>
    /// Lists in-field teammates of playerSource toward whom a horizontal ray, cast at height 0.5
    /// from the source, hits nothing on the team-dependent layer mask. Trigger colliders count as
    /// hits.
    /// </summary>
    public static List<PlayerLogic> GetPlayersWithClearVis(PlayerLogic playerSource)
    {
        PlayerLogic[] players = playerSource.GetTeam().GetPlayers();
        List<PlayerLogic> playersInVis = new List<PlayerLogic>();

        // layers of vis checks is odd now because of the way we have the gameplay field done, so we have to find and exclude the opposite field and border
        int fieldMask = playerSource.GetTeam().GetTeamSide() == TeamSide.Team1 ? 8192 : 4096;

        Vector3 playerSourcePos = new Vector3(playerSource.Position.x, 0.5f, playerSource.Position.z);
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].IsPlayingInField() && players[i] != playerSource)
            {
                Vector3 dir = (new Vector3(players[i].Position.x, 0.5f, players[i].Position.z) - playerSourcePos).normalized;

                // return players in vis
                if (!Physics.Raycast(playerSourcePos, dir, Mathf.Infinity, fieldMask, QueryTriggerInteraction.Collide))
                {
                    playersInVis.Add(players[i]);
                }
            }
        }

        return playersInVis;
    }

    /// <summary>
    /// Single-target form of GetPlayersWithClearVis. It returns false at once when the target is
    /// not in the field, and otherwise uses the same height, mask and unbounded ray.
    /// </summary>
    public static bool HasPlayerClearVis(PlayerLogic playerSource, PlayerLogic playerTarget)
    {
        if (!playerTarget.IsPlayingInField())
        {
            return false;
        }

        // layers of vis checks is odd now because of the way we have the gameplay field done, so we have to find and exclude the opposite field and border
        int fieldMask = playerSource.GetTeam().GetTeamSide() == TeamSide.Team1 ? 8192 : 4096;

        Vector3 playerSourcePos = new Vector3(playerSource.Position.x, 0.5f, playerSource.Position.z);
        Vector3 dir = (new Vector3(playerTarget.Position.x, 0.5f, playerTarget.Position.z) - playerSourcePos).normalized;

        // return players in vis
        return !Physics.Raycast(playerSourcePos, dir, Mathf.Infinity, fieldMask, QueryTriggerInteraction.Collide);
    }


    /// <summary>
    /// Every roster entry of except's team other than except itself, in array order, with no
    /// in-field check.
    /// </summary>
    public static List<PlayerLogic> GetPlayers(PlayerLogic except)
    {
        PlayerLogic[] players = except.GetTeam().GetPlayers();
        List<PlayerLogic> playersList = new List<PlayerLogic>();

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] != except)
            {
                playersList.Add(players[i]);
            }
        }

        return playersList;
    }

    /// <summary>
    /// Teammate whose direction makes the smallest 3D angle with playerFrom's forward vector, among
    /// in-field teammates. When includeGoalKeeper is set, the team's goalkeeper is compared
    /// afterwards and replaces the result only with a strictly smaller angle. It returns null when
    /// nobody qualifies.
    /// </summary>
    public static PlayerLogic GetCloserLookingAtPlayer(PlayerLogic playerFrom, bool includeGoalKeeper = false)
    {
        Team team = playerFrom.GetTeam();
        PlayerLogic[] players = team.GetPlayers();
        float angle = float.MaxValue;
        PlayerLogic result = null;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] != playerFrom && players[i].IsPlayingInField())
            {
                var dir = players[i].transform.position - playerFrom.transform.position;
                var pAngle = Vector3.Angle(dir, playerFrom.transform.forward);
                if (pAngle < angle)
                {
                    angle = pAngle;
                    result = players[i];
                }
            }
        }
        if (includeGoalKeeper)
        {
            var gk = team.GetGoalKeeper();
            if (gk != playerFrom)
            {
                var dir = gk.transform.position - playerFrom.transform.position;
                var pAngle = Vector3.Angle(dir, playerFrom.transform.forward);
                if (pAngle < angle)
                {
                    angle = pAngle;
                    result = gk;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Distance to the opposing side's goal measured along z only; x is ignored. With the goal at z
    /// 50 and the player at z 20, the result is 30 whichever side is ahead.
    /// </summary>
    public static float GetDistanceToOpponentGoal(PlayerLogic playerFrom)
    {
        if (playerFrom.GetTeamSide() == TeamSide.Team1)
        {
            Vector3 goalPos = Field.Instance.GetGoalPos(TeamSide.Team2);
            return Mathf.Abs(goalPos.z - playerFrom.Position.z);
        }
        else
        {
            Vector3 goalPos = Field.Instance.GetGoalPos(TeamSide.Team1);
            return Mathf.Abs(goalPos.z - playerFrom.Position.z);
        }
    }

    /// <summary>
    /// Picks the teammate within maxDistance whose direction from player best matches an input
    /// direction. The best match is the smallest angle difference, not the smallest distance. There
    /// is no in-field check, and the range test uses 3D distance.
    /// </summary>
    public static PlayerLogic GetClosestTeamPlayerInDirection(PlayerLogic player, Vector2 dir, float maxDistance, bool mustBeIdle = false)
    {
        PlayerLogic[] players = player.GetTeam().GetPlayers();
        PlayerLogic closestPlayer = null;
        float distanceAngleToInput = float.MaxValue;    // check for smallest angle better than smallest distance.
        // The input angle is measured from Vector2.up and the teammate angle from Vector2.down,
        // both signed in the -180..180 range.
        float dirAngle = Vector2.SignedAngle(Vector2.up, dir);

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == player)
            {
                continue;
            }

            if (mustBeIdle && !players[i].IsActionFinishedOrIdle())
            {
                continue;               // can be in idle idle, just be careful. Here we just need to know if he's not doing something else.
            }

            float distance = (players[i].Position - player.Position).magnitude;
            if (distance < maxDistance)
            {
                // closer to center of dir
                Vector2 playerDir = new Vector2(players[i].Position.x, players[i].Position.z) - new Vector2(player.Position.x, player.Position.z);
                float angle = Vector2.SignedAngle(Vector2.down, playerDir);
                // The difference is a plain absolute value with no wrap at 180. Angles of 170 and
                // -170 therefore differ by 340 here, not 20.
                float inputDifAngle = Mathf.Abs(dirAngle - angle);

                if (inputDifAngle < distanceAngleToInput)      // even if he doesn't change the action we want to run to them
                {
                    distanceAngleToInput = inputDifAngle;
                    closestPlayer = players[i];
                }
            }
        }
        return closestPlayer;
    }

}
