/// <summary>
/// A debug menu for a running match that pauses play while open: Show activates the parent object
/// and sets timeScale to 0, and OnClose restores timeScale to 1 and hides the parent. Start calls
/// OnClose, so the menu begins hidden with time running. Each action handler treats teamNum 0 as
/// the home side or team 1 and any other value as the away side or team 2. It applies one change
/// through the MatchManager, Scoreboard or team action manager singletons and then closes the menu.
/// For a penalty or free kick, the player from the chosen team is passed first and the opposing
/// player second.
/// </summary>
public class CheatMenu : MonoBehaviorSingleton<CheatMenu>
{
	private void Start()
	{
		OnClose();
	}

	public void Show()
	{
		base.transform.parent.gameObject.SetActive(value: true);
		UnityEngine.Time.timeScale = 0f;
	}

	public void OnClose()
	{
		UnityEngine.Time.timeScale = 1f;
		base.transform.parent.gameObject.SetActive(value: false);
	}

	public void OnGoalInc(int teamNum)
	{
		MonoBehaviorSingleton<MatchManager>.Instance.SetGoalForTeam((teamNum != 0) ? TeamSide.Away : TeamSide.Home, PlayerLogicHelper.GetRandomPlayer((teamNum != 0) ? MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2() : MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1()));
		OnClose();
	}

	public void OnGoalDec(int teamNum)
	{
		MonoBehaviorSingleton<Scoreboard>.Instance.DebugScoreDec((teamNum != 0) ? TeamSide.Away : TeamSide.Home);
		OnClose();
	}

	public void OnFillAC(int teamNum)
	{
		if (teamNum == 0)
		{
			MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetTeamActionManager().AddPoints(1f);
		}
		else
		{
			MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetTeamActionManager().AddPoints(1f);
		}
		OnClose();
	}

	public void OnPenalty(int teamNum)
	{
		if (teamNum == 0)
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetPenaltyForTeam(FoulSentence.FoulNoCard, PlayerLogicHelper.GetRandomPlayer(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1()), PlayerLogicHelper.GetRandomPlayer(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2()));
		}
		else
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetPenaltyForTeam(FoulSentence.FoulNoCard, PlayerLogicHelper.GetRandomPlayer(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2()), PlayerLogicHelper.GetRandomPlayer(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1()));
		}
		OnClose();
	}

	public void OnKickOff(int teamNum)
	{
		MonoBehaviorSingleton<MatchManager>.Instance.ResetToKickOff((teamNum != 0) ? TeamSide.Away : TeamSide.Home);
		OnClose();
	}

	public void OnFreeKick(int teamNum)
	{
		PlayerLogic closestPlayer;
		if (teamNum == 0)
		{
			closestPlayer = PlayerLogicHelper.GetClosestPlayer(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1(), MonoBehaviorSingleton<Ball>.Instance.Position);
		}
		else
		{
			closestPlayer = PlayerLogicHelper.GetClosestPlayer(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2(), MonoBehaviorSingleton<Ball>.Instance.Position);
		}
		PlayerLogic ballPlayerOwner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
		MonoBehaviorSingleton<MatchManager>.Instance.SetFoul(FoulSentence.FoulYellowCard, closestPlayer, ballPlayerOwner);
		OnClose();
	}

	public void OnGoalKick(int teamNum)
	{
		MonoBehaviorSingleton<MatchManager>.Instance.SetGoalKick((teamNum != 0) ? TeamSide.Away : TeamSide.Home);
		OnClose();
	}
}
