/*
 * Condition task that succeeds when the current player stands in the half it attacks, with home
 * players needing negative z and away players positive z. PlayerLogicHelper must also find a
 * closest teammate in front of it, given 30f.
 */
using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using SydeRix.Vector;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class AmIInAttackField : ConditionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");

            return null;
        }

        protected override bool OnCheck()
        {
            // Home team
            if (currentPlayer.GetTeamSide() == TeamSide.HomeTeam)
            {
                // The z test short-circuits, so the helper only runs on the right half. A player
                // at z=-4 with no teammate found still fails.
                return currentPlayer.Position.z < 0 &&
                       PlayerLogicHelper.GetClosestTeamPlayerInFrontOfMe(currentPlayer, 30f, null) != null;
            }
            else // Away team
            {
                return currentPlayer.Position.z > 0 &&
                       PlayerLogicHelper.GetClosestTeamPlayerInFrontOfMe(currentPlayer, 30f, null) != null;
            }
        }
    }
}
