namespace EvleVia
{
    /// <summary>
    /// A goal's celebration (a penalty's too): the clock stands, the recording for its replay
    /// stops, the "GOAL" banner shows, the camera follows the scorer (the blackboard's
    /// targetPlayer), who runs to the nearest celebration point while his field teammates run to
    /// him. The state ends when the scorer's celebration is over (EvnGoalCelebrationIsOver).
    /// </summary>
    public class MS_Goal : FFActionTask
    {
        const float GoalNotificationTime = 2f;

        public override MatchStateType GetStateType()
        {
            return MatchStateType.Goal;
        }

        protected override void OnExecute()
        {
            MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);
            MonoBehaviorSingleton<MatchManager>.Instance.StopRecording();
            MonoBehaviorSingleton<Scoreboard>.Instance.PauseTimer();
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(EvnGoalCelebrationIsOver.NAME, OnGoalCelebrationIsOver, nameof(MS_Goal));

            PlayerLogic scorer = blackboard.GetValue<PlayerLogic>("targetPlayer");
            MonoBehaviorSingleton<GoalUIEffect>.Instance.ActivateGoalNotification(GoalNotificationTime);
            MonoBehaviorSingleton<GameCamera>.Instance.SwitchToCelebration(scorer);
            scorer.StartAction_Celebrate();
            foreach (PlayerLogic teammate in scorer.GetTeam().GetPlayers())
            {
                if (teammate != scorer)
                {
                    teammate.StartAction_Celebrate(scorer);
                }
            }
        }

        protected override void OnStop()
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener(EvnGoalCelebrationIsOver.NAME, OnGoalCelebrationIsOver, nameof(MS_Goal));
        }

        void OnGoalCelebrationIsOver(object sender, GameEvent e)
        {
            EndAction();
        }
    }
}
