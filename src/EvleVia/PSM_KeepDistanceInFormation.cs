/*
 * Action that sends an idle or basic-acting player toward a point built from the ball and the
 * player's kick-off formation slot, with up to one unit of random noise per axis. OnInit caches
 * the team, the player, the formation slots and the field limits. OnExecute picks a target and
 * always ends with success, whether or not a run was started.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class PSM_KeepDistanceInFormation : ActionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;
        private FormationPlayerStartingPositions fpsp;
        private FieldPlayerPosition[] playersFieldPosInFormation;
        private float minPosZNotPressing;
        private float maxPosZNotPressing;
        private float minPosX;
        private float maxPosX;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            // The Z band is not centred: for a field length of 100, min is -40 and max is 20. For
            // a width of 60 the X limits are ±28.5.
            minPosZNotPressing = 0.8f * (-MonoBehaviorSingleton<Field>.Instance.GetLength() / 2);
            maxPosZNotPressing = 0.4f * (MonoBehaviorSingleton<Field>.Instance.GetLength() / 2);
            minPosX = 0.95f * (-MonoBehaviorSingleton<Field>.Instance.GetWidth() / 2);
            maxPosX = 0.95f * (MonoBehaviorSingleton<Field>.Instance.GetWidth() / 2);

            fpsp = team.GetFormation().GetStartingFormation(FormationStartingPositionType.KickOff);
            playersFieldPosInFormation = fpsp.playerPositions;

            return null;
        }

        protected override void OnExecute()
        {
            if (currentPlayer.IsIdleOrPerformingBasicActions())
            {
                Vector3 ballPos = MonoBehaviorSingleton<Ball>.Instance.Position;
                // Indexed by the player's index, so the formation array must hold a slot for every
                // player that runs this task.
                Vector3 worldPosToRun = playersFieldPosInFormation[currentPlayer.GetPlayerIndex()].GetWorldPosition(team.GetTeamSide());

                float newPosX = 0;
                float newPosZ = ballPos.z + worldPosToRun.z + RandomTable.GetRandom(-1f, 1f);
                if (minPosZNotPressing < newPosZ && newPosZ < maxPosZNotPressing)
                {
                    //If we are not in pressing, we move in x to assist to the front of the ball
                    newPosX = Mathf.Clamp(ballPos.x + worldPosToRun.x + RandomTable.GetRandom(-1f, 1f), minPosX, maxPosX);
                }
                else
                {
                    //If we are in pressing, we don't move in x and just move in z
                    newPosX = Mathf.Clamp(worldPosToRun.x + RandomTable.GetRandom(-1f, 1f), minPosX, maxPosX);
                    // Outside the band the ball position is ignored on both axes, so the target is
                    // the formation slot plus noise. For example, ball Z 10 plus slot Z 15 gives
                    // 25, which exceeds 20, so Z falls back to about 15.
                    newPosZ = worldPosToRun.z + RandomTable.GetRandom(-1f, 1f);
                }
                Vector3 finalPos = MonoBehaviorSingleton<Field>.Instance.ClampPositionToBeInsideField(new Vector3(newPosX, 0f, newPosZ), 0.05f);
                currentPlayer.StartAction_RunToPoint(finalPos);
            }
            EndAction(true);
        }
    }
}
