/*
 * Condition that is true when the player's Z distance to the opposing goal is under a fraction of
 * the field length. The fraction is 0.3 if a tutorial was active at init and 0.4 otherwise.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class IsCloseToOppGoal : ConditionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;
        private float targetPosZ;
        private float fieldLength;
        private float minDistance;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            targetPosZ = team.GetOpposingTeam().GetGoal().transform.position.z;
            fieldLength = MonoBehaviorSingleton<Field>.Instance.GetLength();
            if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
            {
                minDistance = 0.3f;
            }
            else
            {
                minDistance = 0.4f;
            }
            return null;
        }

        protected override bool OnCheck()
        {
            float deltaDistance = Mathf.Abs(currentPlayer.Position.z - targetPosZ);
            // With a length of 100, a distance of 35 gives 0.35, which passes outside a tutorial
            // but fails during one.
            float percent = deltaDistance / fieldLength;
            return percent < minDistance;
        }
    }
}
