using NodeCanvas.Framework;

namespace EvleVia
{
    /// <summary>
    /// A one-shot condition: each penalty given (EvnPenalty) lets exactly one check succeed. The
    /// fouled player who takes it is written to the blackboard's targetPlayer (MatchManager's
    /// penalty shooter) and the other side to teamSideInt, the side that kicks off next.
    /// </summary>
    public class PenaltyEvent : ConditionTask
    {
        private bool signal = false;
        private PlayerLogic shooter;

        protected override string OnInit()
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(EvnPenalty.NAME, OnPenalty, "PenaltyEvent");
            return null;
        }

        protected override bool OnCheck()
        {
            if (signal)
            {
                signal = false;
                blackboard.SetValue("targetPlayer", shooter);
                blackboard.SetValue("teamSideInt", (int)(shooter.GetTeamSide() == TeamSide.Team1 ? TeamSide.Team2 : TeamSide.Team1));
                return true;
            }
            return false;
        }

        private void OnPenalty(object sender, GameEvent e)
        {
            signal = true;
            shooter = ((EvnPenalty)e).GetShooter();
        }
    }
}
