/*
 * Condition that decides whether the current player should press the ball owner, and keeps the
 * team's single chaser up to date as it goes. It returns false when there is no ball owner, or
 * when the player is far from its kick-off-with-ball formation slot on both axes. It returns true,
 * and records the player as chaser, when the player is the one the other-team helper returns for
 * the ball owner. It does the same when no other chaser is set and the player is closest to the
 * ball or within 10 units. Later steps reject a goalkeeper owner in its own area, accept a ball
 * past the Z threshold, and finally defer to the team strategy.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class ShouldApplyPressing : ConditionTask
    {
        private const float Threshold = 0.75f;
        private Team team;
        private TeamSide teamSide;
        private PlayerLogic currentPlayer;
        private float zPosThreshold;
        private Vector3 playerFormationPos;
        private float fieldWidth;
        private float fieldLength;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            teamSide = team.GetTeamSide();
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            fieldWidth = MonoBehaviorSingleton<Field>.Instance.GetWidth();
            fieldLength = MonoBehaviorSingleton<Field>.Instance.GetLength();
            if (teamSide == TeamSide.Team1)
            {
                // For a field length of 100 the threshold is -37.5 for Team1 and 37.5 for Team2.
                // The ball step later passes when the ball is above it for Team1 or below it for
                // Team2.
                zPosThreshold = -Threshold * MonoBehaviorSingleton<Field>.Instance.GetLength() / 2;
            }
            else
            {
                zPosThreshold = Threshold * MonoBehaviorSingleton<Field>.Instance.GetLength() / 2;
            }

            FormationPlayerStartingPositions formationPlayerStartingPositions =
                team.GetFormation().GetStartingFormation(FormationStartingPositionType.KickOff);

            FieldPlayerPosition[] playersFieldPosInFormation = formationPlayerStartingPositions.playerPositionsWithBall;
            playerFormationPos = playersFieldPosInFormation[currentPlayer.GetPlayerIndex()].GetWorldPosition(team.GetTeamSide());
            return null;
        }

        protected override bool OnCheck()
        {
            PlayerLogic ballPlayerOwner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
            if (ballPlayerOwner == null)
            {
                return false;
            }

            float deltaPosX = Mathf.Abs(currentPlayer.Position.x - playerFormationPos.x);
            float deltaPosZ = Mathf.Abs(currentPlayer.Position.z - playerFormationPos.z);
            // Both axes must be exceeded, so a player 25% of the width off but near its slot on Z
            // is still considered.
            if (deltaPosX > fieldWidth * 0.2f && deltaPosZ > fieldLength * 0.7f)
            {
                return false;
            }
            //Only one chaser to opponent
            if (currentPlayer == PlayerLogicHelper.GetClosestPlayerInFrontOfPlayerOtherTeam(ballPlayerOwner))
            {
                // The chaser is stored on the team, so each player's instance of this condition
                // reads and overwrites the same value.
                team.SetChaserToOpponent(currentPlayer);
                return true;
            }

            float distanceBetweenPlayerAndBall = Vector3.Distance(currentPlayer.Position, MonoBehaviorSingleton<Ball>.Instance.Position);
            PlayerLogic chaserToOpponent = team.GetChaserToOpponent();
            if (chaserToOpponent == null || chaserToOpponent == currentPlayer)
            {
                if (currentPlayer == team.GetClosestPlayerToBall() || distanceBetweenPlayerAndBall < 10f)
                {
                    team.SetChaserToOpponent(currentPlayer);
                    return true;
                }
            }

            PlayerLogic ballOwner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
            if (ballOwner != null && ballOwner.IsGoalKeeper())
            {
                FieldLocation location = MonoBehaviorSingleton<Field>.Instance.GetPlayerFieldLocation(ballOwner.Position);
                if (ballOwner.GetTeamSide() == TeamSide.Team2 && location == FieldLocation.Area2 ||
                    ballOwner.GetTeamSide() == TeamSide.Team1 && location == FieldLocation.Area1)
                {
                    return false;
                }
            }

            if (chaserToOpponent == null || chaserToOpponent == currentPlayer)
            {
                float ballPosZ = MonoBehaviorSingleton<Ball>.Instance.Position.z;
                if (teamSide == TeamSide.Team1 && ballPosZ > zPosThreshold ||
                    teamSide == TeamSide.Team2 && ballPosZ < zPosThreshold)
                {
                    return true;
                }
            }

            return team.GetTeamStrategy() == TeamStrategy.Pressing;
        }
    }
}
