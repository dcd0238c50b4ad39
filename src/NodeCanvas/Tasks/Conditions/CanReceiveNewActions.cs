/*
 * Condition task that succeeds when the current player is idle or only doing basic actions, as
 * IsIdleOrPerformingBasicActions reports; the player is read from the blackboard once.
 */
using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class CanReceiveNewActions : ConditionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");

            return null;
        }

        protected override bool OnCheck()
        {
            return currentPlayer.IsIdleOrPerformingBasicActions();
        }
    }
}
