/*
 * Condition that sphere-casts a ball-sized sphere from the ball, at height 0.5, toward the
 * opposing goal along the ground plane. It returns true when the cast hits at least one collider
 * in the masked layers within 100 units.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class HasFreeViewToOppGoal : ConditionTask
    {
        private const float MaxSphereCastDistance = 100;
        private Team team;
        private PlayerLogic currentPlayer;
        private Ball ball;
        private Vector3 oppGoalPos;
        private RaycastHit[] hits;
        private float ballScale;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            ball = MonoBehaviorSingleton<Ball>.Instance; ;
            ballScale = ball.GetScaledRadius();
            oppGoalPos = team.GetOpposingTeam().GetGoal().GetPosition();
            // One slot is enough because the code only checks whether the hit count is zero.
            hits = new RaycastHit[1];
            return null;
        }

        protected override bool OnCheck()
        {
            // Y is dropped so the cast stays horizontal whatever the goal's height.
            Vector3 direction = new Vector3(oppGoalPos.x - ball.Position.x, 0f, oppGoalPos.z - ball.Position.z).normalized;
            bool result = Physics.SphereCastNonAlloc(
                new Vector3(ball.Position.x, 0.5f, ball.Position.z),
                ballScale,
                direction,
                hits,
                MaxSphereCastDistance,
                12288) == 0;

            return !result;
        }
    }
}
