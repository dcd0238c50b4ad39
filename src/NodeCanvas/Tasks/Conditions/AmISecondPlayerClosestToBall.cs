/*
 * Condition task that lets the team's second closest player move toward the ball. It succeeds only
 * when the blackboard's shortSprintActionTime exceeds a cooldown of 5, the player is not the
 * owner, the team ranks it second closest, and it lies within 5 along z and 20 along x of the
 * ball.
 */
using SydeRix.Managers;
using SydeRix.Models;
using SydeRix.Models.AI;
using SydeRix.Vector;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    public class AmISecondPlayerClosestToBall : ConditionTask
    {
        private const float ActionCooldown = 5;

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
            var ballPosition = Ball.Instance.Position;

            // Read on every check rather than cached in OnInit, so values written to the
            // blackboard elsewhere take effect at once.
            var shortSprintActionTime = blackboard.GetValue<float>("shortSprintActionTime");

            // The tests short-circuit, so the team ranking is only computed after the cooldown and
            // ownership tests pass; a value of exactly 5 fails.
            if (shortSprintActionTime > ActionCooldown && Ball.Instance.GetBallPlayerOwner() != currentPlayer &&
                team.GetSecondClosestPlayerToBall() == currentPlayer)
            {
                var position = currentPlayer.Position;
                if (Mathf.Abs(position.z - ballPosition.z) < 5)
                {
                    if (Mathf.Abs(currentPlayer.Position.x - ballPosition.x) < 20)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
