using NodeCanvas.Framework;

namespace EvleVia
{
    /// <summary>
    /// A one-shot condition: each goal (EvnGoal) lets exactly one check succeed, and the side that
    /// conceded it is written to the blackboard's teamSideInt, the side that kicks off next.
    /// </summary>
    public class GoalEvent : ConditionTask
    {
        private bool signal = false;
        private TeamSide kickOffSide;

        protected override string OnInit()
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(EvnGoal.NAME, OnGoal, "GoalEvent");
            return null;
        }

        protected override bool OnCheck()
        {
            if (signal)
            {
                signal = false;
                blackboard.SetValue("teamSideInt", (int)kickOffSide);
                return true;
            }
            return false;
        }

        private void OnGoal(object sender, GameEvent e)
        {
            signal = true;
            kickOffSide = ((EvnGoal)e).GetTeamSide() == TeamSide.Team1 ? TeamSide.Team2 : TeamSide.Team1;
        }
    }
}
