/*
 * Condition task that treats the current player as responsible for the ball when it is within 10
 * units of it, or when its team names it the closest player to the ball.
 */
using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using SydeRix.Vector;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class AmIClosestPlayerToBall : ConditionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");

            return null;
        }

        protected override bool OnCheck()
        {
            var distanceToBall = Vector3.Distance(currentPlayer.Position, Ball.Instance.Position);
            // The distance test comes first, so the team lookup is skipped whenever the player is
            // already under 10 units away.
            return distanceToBall < 10 || team.GetClosestPlayerToBall() == currentPlayer;
        }
    }
}
