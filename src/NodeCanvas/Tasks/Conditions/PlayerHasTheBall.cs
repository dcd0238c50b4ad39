/*
 * Condition that is true when the ball's current owner, read on each check, is the player cached
 * from the blackboard at init.
 */
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Conditions
{
    public class PlayerHasTheBall : ConditionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            return null;
        }

        protected override bool OnCheck()
        {
            return MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner() == currentPlayer;
        }
    }
}
