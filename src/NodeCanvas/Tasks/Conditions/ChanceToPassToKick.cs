/*
 * Condition task that randomly decides, with even odds, whether the current player passes to kick.
 * Only players whose progress absLevel is at least 5 take part.
 */
using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class ChanceToPassToKick : ConditionTask
    {
        private TeamActionManager teamActionMeter;
        private PlayerLogic currentPlayer;

        protected override string OnInit()
        {
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            teamActionMeter = currentPlayer.GetTeam().GetTeamActionManager();

            return null;
        }

        protected override bool OnCheck()
        {
            // Players below absLevel 5 are rejected before any random draw, so they never pass to
            // kick.
            if (currentPlayer.GetProgressData().absLevel < 5)
            {
                return false;
            }

            // Unity's float Random.Range returns a value from 0 to 1 inclusive, so about half the
            // draws fall below 0.5.
            var chance = Random.Range(0f, 1f);
            Debug.LogFormat("Pass to kick: {0} < 0.5: {1}", chance, chance < .5f);
            return chance < .5f;
        }
    }
}
