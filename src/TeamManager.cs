using UnityEngine;

/// <summary>
/// Both teams of a match, and the player the user controls. Team1 (Home) is the user's, Team2
/// the CPU's; while the match is playing (or a tutorial runs) each team thinks every frame.
/// </summary>
public class TeamManager : MonoBehaviorSingleton<TeamManager>
{
    public Team team1;
    public Team team2;

    private PlayerLogic controlledPlayer;
    private bool injuryEnabled = true;

    /// <summary>
    /// Sets up Team1 from team1Def controlled by team1CtrlBy, kicking off, and the CPU's Team2
    /// from team2Def at teamLevel levels above its players' own.
    /// </summary>
    public void InitMatch(TeamData team1Def, TeamData team2Def, TeamControlledBy team1CtrlBy, int teamLevel, bool injuryEnabled)
    {
        this.injuryEnabled = injuryEnabled;
        controlledPlayer = null;
        if (team1 == null)
        {
            team1 = CreateTeam("Team1");
        }
        if (team2 == null)
        {
            team2 = CreateTeam("Team2");
        }
        team1.Init(team1Def, TeamSide.Team1, team1CtrlBy, true);
        team2.Init(team2Def, TeamSide.Team2, TeamControlledBy.CPU, false, teamLevel);
    }

    private Team CreateTeam(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        go.AddComponent<NodeCanvas.Framework.Blackboard>();
        go.AddComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner>();
        return go.AddComponent<Team>();
    }

    /// <summary>
    /// The teams think while the match plays; the tutorial's lessons play without them.
    /// </summary>
    void Update()
    {
        if (!MatchManager.IsAvailable() || !MatchManager.Instance.IsControlledByPlayer() || MatchManager.Instance.IsPaused()
            || !(MatchManager.Instance.IsCurrentStatePlaying() || MatchManager.Instance.IsCurrentStateTutorial())
            || MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
        {
            return;
        }
        if (team1 != null)
        {
            team1.Think();
        }
        if (team2 != null)
        {
            team2.Think();
        }
    }

    public Team GetTeam1()
    {
        return team1;
    }

    public Team GetTeam2()
    {
        return team2;
    }

    public Team GetTeam(TeamSide ts)
    {
        return ts == TeamSide.Team1 ? team1 : team2;
    }

    public PlayerLogic GetGoalKeeperOfTeam(TeamSide ts)
    {
        Team team = GetTeam(ts);
        return team == null ? null : team.GetGoalKeeper();
    }

    public PlayerLogic GetControlledPlayer()
    {
        return controlledPlayer;
    }

    /// <summary>
    /// Moves the user's control marker to player and raises EvnControlledPlayerChanged.
    /// </summary>
    public void SetControlledPlayer(PlayerLogic player, bool isAttacking = false)
    {
        if (controlledPlayer != null && controlledPlayer != player)
        {
            controlledPlayer.SetControlledPlayer(false);
        }
        controlledPlayer = player;
        if (player != null)
        {
            player.SetControlledPlayer(true, isAttacking);
        }
        GameEventDispatcher.Instance.Dispatch(this, new EvnControlledPlayerChanged(player));
    }
}
