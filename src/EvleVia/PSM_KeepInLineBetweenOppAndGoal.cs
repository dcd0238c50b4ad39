/*
 * Action that steers the current player toward a point 4 units from the ball owner, along the line
 * to the goal position returned for this team's side, then succeeds immediately.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class PSM_KeepInLineBetweenOppAndGoal : ActionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;
        private Vector3 goalPosition;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            goalPosition = MonoBehaviorSingleton<Field>.Instance.GetGoalPos(team.GetTeamSide()); 
            return null;
        }

        protected override void OnExecute()
        {
            PlayerLogic playerLogicHasBall = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
            // If the owner stands exactly on the goal position, normalized returns a zero vector
            // and the target becomes the owner's own position.
            Vector3 positionInLineWithGoal = playerLogicHasBall.Position + ((goalPosition - playerLogicHasBall.Position).normalized * 4.0f);
            Vector3 direction = positionInLineWithGoal - currentPlayer.Position;
            currentPlayer.StartAction_RunToDir(direction, false, null, true);
            EndAction(true);
        }
    }
}
