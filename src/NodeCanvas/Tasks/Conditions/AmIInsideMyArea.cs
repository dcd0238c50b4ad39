/*
 * Condition task that checks whether the current player is inside the area at the goal the field
 * returns for its team's side. Distance is measured only along z, and goal position and area depth
 * are computed once in OnInit.
 */
using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class AmIInsideMyArea : ConditionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;
        private Vector3 goalPosition;
        private float areaLength;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            goalPosition = Field.Instance.GetGoalPos(team.GetTeamSide());
            // Example: a field length of 100 and an areaLengthPerc of 0.2 give an area 20 units
            // deep.
            areaLength = Field.Instance.GetLength() * Field.Instance.areaLengthPerc;

            return null;
        }

        protected override bool OnCheck()
        {
            return Mathf.Abs(goalPosition.z - currentPlayer.Position.z) < areaLength;
        }
    }
}
