/*
 * Action that starts a PassToKick pass to the closest teammate in front of the current player,
 * with 30 as the helper's numeric argument, and fails when the helper returns null.
 */
using NodeCanvas.Framework;

namespace EvleVia
{
    public class PSM_PassToKick : ActionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            return null;
        }

        protected override void OnExecute()
        {
            PlayerLogic closestTeamPlayerInFrontOfMe = PlayerLogicHelper.GetClosestTeamPlayerInFrontOfMe(currentPlayer, 30);
            if ((closestTeamPlayerInFrontOfMe != null))
            {
                currentPlayer.StartAction_PassBall(closestTeamPlayerInFrontOfMe, PassType.PassToKick);
                EndActionOk();
            }
            else
            {
                EndAction(false);
            }
        }

        private void EndActionOk()
        {
            EndAction(true);
        }
    }
}
