/*
 * Action that moves the current player along with the ball while keeping its kick-off-with-ball
 * formation offset, plus random noise. OnInit caches soft limits at 90% of the half-length (Z) and
 * 95% of the half-width (X), a team-dependent Z noise range and the player's formation position.
 * OnExecute fails if the player is busy or locked, and starts the exhausted action when stamina is
 * below 0.1. Otherwise it computes a clamped target, and it ends with success even when that
 * target is rejected for straying too far from the formation slot.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class PSM_MoveAlong : ActionTask
    {
        private const float PosXNoise = 2; 
        private Team team;
        private PlayerLogic currentPlayer;
        private FormationPlayerStartingPositions fpsp;
        private FieldPlayerPosition[] playersFieldPosInFormation;
        private float absMinPosZ;
        private float absMaxPosZ;
        private float absMinPosX;
        private float absMaxPosX;
        private float minPosZ;
        private float maxPosZ;
        private float minPosX;
        private float maxPosX;
        private float minZNoise;
        private float maxZNoise;
        private Vector3 playerFormationPos;
        private float fieldWidth;
        private float fieldLength;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            absMinPosZ = MonoBehaviorSingleton<Field>.Instance.GetLength() / -2f;
            absMaxPosZ = MonoBehaviorSingleton<Field>.Instance.GetLength() / 2f;
            minPosZ = 0.9f * absMinPosZ;
            maxPosZ = 0.9f * absMaxPosZ;
            absMinPosX = MonoBehaviorSingleton<Field>.Instance.GetWidth() / -2f;
            absMaxPosX = MonoBehaviorSingleton<Field>.Instance.GetWidth() / 2f;
            minPosX = 0.95f * absMinPosX;
            maxPosX = 0.95f * absMaxPosX;
            fieldWidth = MonoBehaviorSingleton<Field>.Instance.GetWidth();
            fieldLength = MonoBehaviorSingleton<Field>.Instance.GetLength();
            fpsp = team.GetFormation().GetStartingFormation(FormationStartingPositionType.KickOff);
            playersFieldPosInFormation = fpsp.playerPositionsWithBall;
            // The Z noise range has opposite sign for the two team sides.
            if (team.GetTeamSide() == TeamSide.Team1)
            {
                minZNoise = -5;
                maxZNoise = -10;
            }
            else
            {
                minZNoise = 5;
                maxZNoise = 10;
            }

            // The formation position is computed once here, so this instance keeps using it on
            // every execution.
            playerFormationPos = playersFieldPosInFormation[currentPlayer.GetPlayerIndex()].GetWorldPosition(team.GetTeamSide());

            return null;
        }

        protected override void OnExecute()
        {
            if (currentPlayer.IsIdleOrPerformingBasicActions())
            {
                if (currentPlayer.IsLocked())
                {
                    EndAction(false);
                    return;
                }

                float stamina = currentPlayer.GetProps().progressData.GetMatchStamina();
                if (stamina < 0.1f)
                {
                    Debug.LogFormat("Player {0} is exhausted. Stamina: {1}", currentPlayer.GetName(), stamina);
                    currentPlayer.StartAction_Exhausted(2, true);
                    EndAction(true);
                    return;
                }
                Vector3 ballPos = MonoBehaviorSingleton<Ball>.Instance.Position;

                float newPosX = Mathf.Clamp(ballPos.x + playerFormationPos.x + RandomTable.GetRandom(-PosXNoise, PosXNoise), minPosX, maxPosX);
                if (newPosX > maxPosX && newPosX > currentPlayer.Position.x)
                    newPosX = maxPosX;
                if (newPosX < minPosX && newPosX < currentPlayer.Position.x)
                    newPosX = minPosX;
                newPosX = Mathf.Clamp(newPosX, absMinPosX, absMaxPosX);

                float newPosZ = ballPos.z + playerFormationPos.z + RandomTable.GetRandom(minZNoise, maxZNoise);
                // For a field length of 100 the soft Z limits are ±45. A target of 48 with the
                // player at 40 is pulled back to 45, but with the player already at 50 it stays
                // 48, since the final clamp only keeps it within ±50.
                if (newPosZ > maxPosZ && newPosZ > currentPlayer.Position.z)
                    newPosZ = maxPosZ;
                if (newPosZ < minPosZ && newPosZ < currentPlayer.Position.z)
                    newPosZ = minPosZ;
                newPosZ = Mathf.Clamp(newPosZ, absMinPosZ, absMaxPosZ);
                float deltaPosX = Mathf.Abs(newPosX - playerFormationPos.x);
                float deltaPosZ = Mathf.Abs(newPosZ - playerFormationPos.z);
                // The run starts only if the target lies within 40% of the field width and 70% of
                // its length from the formation slot; otherwise no run is started.
                if (deltaPosX < fieldWidth * 0.4f && deltaPosZ < fieldLength * 0.7f)
                {
                    currentPlayer.StartAction_RunToPoint(new Vector3(newPosX, 0, newPosZ));
                }
                EndAction(true);
            }
            else
            {
                EndAction(false);
            }
        }
    }
}
