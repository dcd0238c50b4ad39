/*
 * Action that stops the current player and resets the blackboard's "basicActionTime" to zero once
 * that value exceeds 0.5 and the player is idle or doing basic actions; otherwise it fails.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class PSM_RestForAWhile : ActionTask
    {
        private const float ActionCooldown = 0.5f;

        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            return null;
        }

        protected override void OnExecute()
        {
            float basicActionTime = blackboard.GetValue<float>("basicActionTime");

            if (basicActionTime > ActionCooldown && currentPlayer.IsIdleOrPerformingBasicActions())
            {
                // After a success at, say, 0.6, this reset makes the task fail until the
                // blackboard value rises past 0.5 again.
                blackboard.SetValue("basicActionTime", 0f);
                currentPlayer.StopMove();
                EndAction(true);
            }
            else
            {
                EndAction(false);
            }
        }
    }
}
