using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using SydeRix.Vector;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class DistanceToBallLessThan5 : ConditionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");

            return null;
        }

        protected override bool OnCheck()
        {
            var playerPosition = currentPlayer.Position;
            
            var distance = Vector3.Distance(playerPosition, Ball.Instance.Position);

            // Example: a player at (0,0,0) and a ball at (3,0,4) are exactly 5 apart, which fails
            // the strict comparison.
            return distance < 5;
        }
    }
}
