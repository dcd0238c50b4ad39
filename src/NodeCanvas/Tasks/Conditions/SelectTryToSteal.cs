/*
 * Condition that is true when the current player is less than 2 units from the ball.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class SelectTryToSteal : ConditionTask
    {
        private Ball ball;
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            ball = MonoBehaviorSingleton<Ball>.Instance;
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            return null;
        }

        protected override bool OnCheck()
        {
            // Vector3.Distance includes height, so a ball 1.5 units away across the ground and 1.5
            // up is about 2.12 away and fails.
            float distance = Vector3.Distance(currentPlayer.Position, ball.Position);
            if (distance < 2f)
            {
                return true;
            }
            return false;
        }
    }
}
