/*
 * Condition that caches the action manager of the current player's team at init, and on each check
 * returns that manager's IsCompleteAndSuperKick result.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class HaveSpecialActionAvailable: ConditionTask
    {
        private TeamActionManager teamActionMeter;

        protected override string OnInit()
        {
            PlayerLogic currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            teamActionMeter = currentPlayer.GetTeam().GetTeamActionManager();
            return null;
        }

        protected override bool OnCheck()
        {
            return teamActionMeter.IsCompleteAndSuperKick();
        }
    }
}
