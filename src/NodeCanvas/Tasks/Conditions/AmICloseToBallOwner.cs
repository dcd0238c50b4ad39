/*
 * Condition task that succeeds when the blackboard's current player is not the ball's owner yet
 * stands inside a box around the ball: under 5 units apart along z and under 20 along x. The
 * player is cached once in OnInit, so OnCheck reads only live positions.
 */
using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using SydeRix.Vector;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class AmICloseToBallOwner : ConditionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");

            return null;
        }

        protected override bool OnCheck()
        {
            var ballPosition = Ball.Instance.Position;
            if (Ball.Instance.GetBallPlayerOwner() != currentPlayer)
            {
                var position = currentPlayer.Position;
                // Example: player at z=3 and ball at z=6 differ by 3, which is under 5, so the x
                // test runs next; both limits are strict.
                if (Mathf.Abs(position.z - ballPosition.z) < 5)
                {
                    if (Mathf.Abs(currentPlayer.Position.x - ballPosition.x) < 20)
                    {
                        Debug.LogFormat("Close to player with ball: {0}", currentPlayer.GetName());
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
