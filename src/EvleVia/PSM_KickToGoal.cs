/*
 * Action that runs only when the current player owns the ball and is idle or doing basic actions;
 * it aims a shot at one column and row of the opposing goal and starts the kick, and otherwise
 * fails. The column comes from the opposing goalkeeper's x position, mirrored by team side, or is
 * random when the keeper is near the centre. The row is always random, and shot force scales with
 * the player's shoot-force property.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class PSM_KickToGoal : ActionTask
    {
        private Team team;
        private PlayerLogic currentPlayer;
        private bool isTeam1;
        private PlayerLogic oppGk;

        protected override string OnInit()
        {
            team = blackboard.GetValue<Team>("team");
            currentPlayer = blackboard.GetValue<PlayerLogic>("currentPlayer");
            isTeam1 = team.GetTeamSide() == TeamSide.Team1;
            oppGk = team.GetOpposingTeam().GetGoalKeeper();
            return null;
        }

        protected override void OnExecute()
        {
            if (currentPlayer == (MonoBehaviorSingleton<Ball>.Instance).GetBallPlayerOwner() && currentPlayer.IsIdleOrPerformingBasicActions())
            {
                GoalCol randomGoalCol;
                // For Team1 a keeper at x below -0.5 yields Right; for Team2 a keeper above 0.5
                // does. Keepers within ±0.5 fall through to the random pick.
                if ((!isTeam1 && oppGk.Position.x > 0.5f) || (isTeam1 && oppGk.Position.x < -0.5f))
                {
                    randomGoalCol = GoalCol.Right;
                }
                else if ((!isTeam1 && oppGk.Position.x < -0.5f) || (isTeam1 && oppGk.Position.x > 0.5f))
                {
                    randomGoalCol = GoalCol.Left;
                }
                else
                {
                    float rnd = RandomTable.GetRandom();
                    // Roughly equal thirds: 0.2 gives Right, 0.5 gives Middle and 0.8 gives Left.
                    if (rnd < 0.33f)
                        randomGoalCol = GoalCol.Right;
                    else if (rnd < 0.67f)
                        randomGoalCol = GoalCol.Middle;
                    else
                        randomGoalCol = GoalCol.Left;
                }

                GoalRow randomGoalRow;
                float rnd2 = RandomTable.GetRandom();
                if (rnd2 < 0.33f)
                    randomGoalRow = GoalRow.Top;
                else if (rnd2 < 0.67f)
                    randomGoalRow = GoalRow.Middle;
                else
                    randomGoalRow = GoalRow.Bottom;

                Vector3 goalPos = team.GetOpposingTeam().GetGoal().GetGoalSection(randomGoalCol, randomGoalRow);
                const float m_1 = 0.2f;
                const float m_2 = 0.7f;
                // Mathf.Lerp clamps its factor to 0..1, so force stays between 0.2 and 0.7; a
                // factor of 0.5 gives 0.45.
                float forceToKickBall = Mathf.Lerp(m_1, m_2, currentPlayer.GetProps().GetShootForceN());

                currentPlayer.StartAction_KickToGoal(goalPos, forceToKickBall);
                EndActionOk();
            }
            else
            {
                EndAction(false);
            }
		}

		private void EndActionOk()
		{
			EndAction(true);
		}
	}
}
