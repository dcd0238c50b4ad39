namespace EvleVia
{
    /// <summary>
    /// A goal kick (the blackboard's goalKick): the team's goalkeeper gets the ball at its goal and
    /// throws it to his nearest teammate (PA_GoalKeeperThrowBall), and play goes on.
    /// </summary>
    public class MS_GoalKick : FFActionTask
    {
        protected override void OnExecute()
        {
            MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

            TeamSide side = blackboard.GetValue<EvnGoalKick>("goalKick").GetTeamSide();
            PlayerLogic goalKeeper = MonoBehaviorSingleton<TeamManager>.Instance.GetGoalKeeperOfTeam(side);
            goalKeeper.SetPosition(MonoBehaviorSingleton<Field>.Instance.GetGoalPos(side));
            goalKeeper.StartAction_ThrowBall(null);
            MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(goalKeeper);

            EndAction();
        }
    }
}
