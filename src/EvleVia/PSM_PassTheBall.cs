/*
 * Action that runs only when the current player owns the ball and is idle or doing basic actions;
 * it picks a ground-pass receiver, starts the pass and stamps the team's pass time. It fails when
 * no receiver is found or the player cannot act.
 */
using NodeCanvas.Framework;

namespace EvleVia
{
    public class PSM_PassTheBall : ActionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;
        /// <summary>
        /// Set only in OnInit and after each pass, so it carries the previous receiver across
        /// executions of this task instance.
        /// </summary>
        private PlayerLogic lastPlayerSelected;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            lastPlayerSelected = null;
            return null;
        }

        protected override void OnExecute()
        {
            if (currentPlayer == (MonoBehaviorSingleton<Ball>.Instance).GetBallPlayerOwner() && currentPlayer.IsIdleOrPerformingBasicActions())
            {
                PlayerLogic playerAskingBall = currentPlayer.GetPlayerAskingForBall();
                // Fallback order is the player asking for the ball, then the closest teammate in
                // front within 100, then the closest within 100. The two helper calls receive the
                // previous receiver, and the last call repeats without it.
                if (playerAskingBall == null) playerAskingBall = PlayerLogicHelper.GetClosestTeamPlayerInFrontOfMe(currentPlayer, 100f, lastPlayerSelected);

                if ((playerAskingBall == null)) //If we don't have a player to send pass, we get the closest to me
                    playerAskingBall = PlayerLogicHelper.GetClosestTeamPlayer(currentPlayer, 100f, lastPlayerSelected);

                if ((playerAskingBall == null)) //If we don't have a player the closest one, for real
                    playerAskingBall = PlayerLogicHelper.GetClosestTeamPlayer(currentPlayer, 100f);

                if (playerAskingBall != null)
                {
                    lastPlayerSelected = playerAskingBall;
                    currentPlayer.StartAction_PassBall(playerAskingBall, PassType.Ground);
                    team.UpdatePassTimeStamp();
                    EndAction(true);
                }
                else
                {
                    EndAction(false);
                }
            }
            else
            {
                EndAction(false);
            }
        }
    }
}
