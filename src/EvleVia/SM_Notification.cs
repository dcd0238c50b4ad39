using UnityEngine;

namespace EvleVia
{
	public class SM_Notification : FFActionTask 
	{
		float accumTime;
		float maxTime;

		public SM_Notification()
		{
			
		}

		/// <summary>
		/// Blows the whistle, pauses the match clock and freezes both teams, then shows the
		/// blackboard title and subtitle for 2 seconds. As the match's current state, of no play
		/// type, it keeps the teams from thinking and the ball from scoring.
		/// </summary>
		protected override void OnExecute()
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);
			MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_WHISTLE_MEDIUM);
			MonoBehaviorSingleton<Scoreboard>.Instance.PauseTimer();

			accumTime = 0f;

			Team team1 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1();
			if( team1 != null )
			{
				team1.StopAll();
			}

			Team team2 = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2();
			if( team2 != null )
			{
				team2.StopAll();
			}

			string title = blackboard.GetValue<string>("notificationTitle");
			Color titleColor = blackboard.GetValue<Color>("notificationTitleColor");

			string subTitle = blackboard.GetValue<string>("notificationSubTitle");
			Color subTitleColor = blackboard.GetValue<Color>("notificationSubTitleColor");

			maxTime = 2f;

			MonoBehaviorSingleton<MatchUINotification>.Instance.Activate(title, titleColor, subTitle, subTitleColor, maxTime);
		}

		protected override void OnUpdate()
		{
			// Uses scaled time, unlike the fades, so a time scale of zero would hold the
			// notification open.
			accumTime += Time.deltaTime;
			if( accumTime > maxTime )
			{
				// Set to -10 so the threshold is not passed again before the state is left.
				accumTime = -10f;
				EndAction();
			}
		}
	}
}
