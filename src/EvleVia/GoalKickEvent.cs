using NodeCanvas.Framework;

namespace EvleVia
{
    /// <summary>
    /// A one-shot condition: each goal kick given (EvnGoalKick) lets exactly one check succeed, and the
    /// event is written to the blackboard's goalKick for the goal-kick state.
    /// </summary>
    public class GoalKickEvent : ConditionTask
    {
        private EvnGoalKick goalKick;

        protected override string OnInit()
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(EvnGoalKick.NAME, OnGoalKick, "GoalKickEvent");
            return null;
        }

        protected override bool OnCheck()
        {
            if (goalKick != null)
            {
                blackboard.SetValue("goalKick", goalKick);
                goalKick = null;
                return true;
            }
            return false;
        }

        private void OnGoalKick(object sender, GameEvent e)
        {
            goalKick = (EvnGoalKick)e;
        }
    }
}
