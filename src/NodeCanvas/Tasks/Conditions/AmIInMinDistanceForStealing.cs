using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using SydeRix.Vector;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class AmIInMinDistanceForStealing : ConditionTask
    {
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");

            return null;
        }

        protected override bool OnCheck()
        {
            var distance = Vector3.Distance(currentPlayer.Position, Ball.Instance.Position);
            // The comparison is strict, so a player exactly 2 units away fails.
            return distance < 2f;
        }
    }
}
