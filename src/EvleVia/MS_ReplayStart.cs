/*
 * Sets up and starts a replay in a single step. It resets both teams' animators, takes the shooter
 * from the "targetPlayer" blackboard entry and the goalkeeper from the opposing team, and chooses
 * the camera from the "replayCameraModeInt" integer cast to ReplayCameraMode. It then shows the
 * basic replay UI, hides the scoreboard and pause button, starts playback and ends at once. Camera
 * modes not listed leave the camera unchanged.
 */
using UnityEngine;
using SpawnId = EvleVia.WorldObjectToken;

namespace EvleVia
{
	public class MS_ReplayStart : FFActionTask
	{
		PlayerLogic shooter;
		PlayerLogic gk;

		public MS_ReplayStart()
		{
		}

		public override MatchStateType GetStateType()
		{
			return MatchStateType.Replay;
		}

		protected override void OnExecute()
		{
			Debug.Log("MS_ReplayStart.OnExecute");
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

			MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().ResetMecanim();
			MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().ResetMecanim();
			
			shooter = blackboard.GetValue<PlayerLogic>("targetPlayer");
			gk = shooter.GetOpposingTeam().GetGoalKeeper();

			ReplayCameraMode cameraMode = (ReplayCameraMode)blackboard.GetValue<int>("replayCameraModeInt");
			if (cameraMode == ReplayCameraMode.Team1Goal || cameraMode == ReplayCameraMode.Team2Goal)
			{
				UpdateCamera(gk.GetTeamSide());
			}
			else if(cameraMode == ReplayCameraMode.Team1PenaltyGoal)
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToTeam1PenaltyReplay(shooter, gk);
			}
			else if(cameraMode == ReplayCameraMode.Team2PenaltyGoal)
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToTeam2PenaltyReplay(shooter, gk);
			}
				
			
			MonoBehaviorSingleton<ReplayUI>.Instance.ShowBasic();
			MonoBehaviorSingleton<Scoreboard>.Instance.HideScoreboard();
			MonoBehaviorSingleton<PauseButton>.Instance.Hide();
			MonoBehaviorSingleton<MatchManager>.Instance.StartPlayback();

			EndAction();
		}

		void UpdateCamera(TeamSide gkTeamSide)
		{
			FieldLocation fieldPos = MonoBehaviorSingleton<Ball>.Instance.GetFieldPosition();
			// For goal replays the Team1 framing is used when the ball is in Side2 or Area2, the
			// Team2 framing otherwise.
			if (fieldPos == FieldLocation.Side2 || fieldPos == FieldLocation.Area2)
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam1(gk, shooter);
			}
			else
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam2(gk, shooter);
			}
		}
	}
}
