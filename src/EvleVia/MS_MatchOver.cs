namespace EvleVia
{
	/// <summary>
	/// The match is over: a play of the opened event gets its result (won, with the points its
	/// goals give in a tier, or lost), then the result screen shows. The graph stays here.
	/// </summary>
	public class MS_MatchOver : FFActionTask
	{
		protected override void OnExecute()
		{
			EventChallengeManager events = MonoBehaviorSingleton<EventChallengeManager>.Instance;
			if (events.isPlaying)
			{
				if (StartMatchInfo.goalsTeam1 > StartMatchInfo.goalsTeam2)
				{
					EventTierMatchDataDefinition tier = events.GetCurrentEventData<EventTierMatchDataDefinition>();
					events.SetOpenedEventWon(tier == null ? 0 : StartMatchInfo.goalsTeam1 * tier.score);
				}
				else
				{
					events.SetOpenedEventLost();
				}
			}

			MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("resultscreen");
		}
	}
}
