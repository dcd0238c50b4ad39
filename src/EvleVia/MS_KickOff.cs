namespace EvleVia
{
    /// <summary>
    /// Kick-off, at the start and after each goal: both teams take their kick-off places, the side
    /// in the blackboard's teamSideInt attacking, the ball goes back to the centre spot, ready to
    /// count the next goal, the user controls Team1's player closest to it, the recording for the
    /// next goal's replay starts, the game camera that the intro scene turned off is on again and
    /// the pause button that the replay hid shows again.
    /// </summary>
    public class MS_KickOff : FFActionTask
    {
        public override MatchStateType GetStateType()
        {
            return MatchStateType.KickOff;
        }

        protected override void OnExecute()
        {
            MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

            TeamSide kickOffSide = (TeamSide)blackboard.GetValue<int>("teamSideInt");
            TeamManager teamManager = MonoBehaviorSingleton<TeamManager>.Instance;
            teamManager.GetTeam(TeamSide.Team1).ResetFormationToKickoff(kickOffSide == TeamSide.Team1);
            teamManager.GetTeam(TeamSide.Team2).ResetFormationToKickoff(kickOffSide == TeamSide.Team2);

            Ball ball = MonoBehaviorSingleton<Ball>.Instance;
            ball.ResetFieldLocation();
            ball.goalNotified = false;
            teamManager.SetControlledPlayer(PlayerLogicHelper.GetClosestPlayerToBall(teamManager.GetTeam1()));
            MonoBehaviorSingleton<MatchManager>.Instance.StartRecording();
            MonoBehaviorSingleton<GameCamera>.Instance.gameObject.SetActive(true);
            MonoBehaviorSingleton<PauseButton>.Instance.Show();

            EndAction();
        }
    }
}
