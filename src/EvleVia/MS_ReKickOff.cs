namespace EvleVia
{
    /// <summary>
    /// The restart after a goal's replay: the camera goes back to normal, the substitutions chosen
    /// in the pause screen (MatchManager.mustDoSubstitution, the line-up kept in StartMatchInfo)
    /// are made and both teams' actions are cancelled, before the graph goes back through Pre Kick
    /// Off.
    /// </summary>
    public class MS_ReKickOff : FFActionTask
    {
        protected override void OnExecute()
        {
            MonoBehaviorSingleton<GameCamera>.Instance.SwitchToNormal(true);
            TeamManager.Instance.GetTeam(TeamSide.Team2).ForceCancelAllActions();

            Team team1 = TeamManager.Instance.GetTeam(TeamSide.Team1);
            MatchManager matchManager = MonoBehaviorSingleton<MatchManager>.Instance;
            if (matchManager.mustDoSubstitution)
            {
                team1.SubstitutePlayers(StartMatchInfo.playersSubstitution, StartMatchInfo.alternatePlayersSubstitution, StartMatchInfo.goalKeeperSubstitution);
                team1.ChangeFormationAlignment(StartMatchInfo.alignmentTypeSubstitution);
                matchManager.mustDoSubstitution = false;
                MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterSubstitution();
            }
            team1.ForceCancelAllActions();

            EndAction();
        }
    }
}
