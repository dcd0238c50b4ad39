using UnityEngine;

namespace EvleVia
{
	/// <summary>
	/// The mini games' play: the user's player kicks from the penalty spot at the targets that
	/// KickToTargetsManager raises on the goal line, one round each kick; a tap stops the direction
	/// meter and kicks there, and a hit scores on the mini-game scoreboard. When its clock runs out
	/// the match's time is over and MiniGameResultScreen shows the score and its rewards. Kick Balls
	/// plays the same rounds from its own camera.
	/// </summary>
	public class MS_KickToTargets : FFActionTask
	{
		const float KickForceNorm = 0.5f;
		/// <summary>
		/// Time from a kick to the next round, for the ball to reach the targets.
		/// </summary>
		const float NextRoundDelay = 2f;

		bool aiming;
		bool over;
		float accumTime;
		PlayerLogic shooter;
		Vector3 spot;

		public override MatchStateType GetStateType()
		{
			return MatchStateType.KickToTargets;
		}

		protected override void OnExecute()
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);
			over = false;

			KickToTargetsManager manager = MonoBehaviorSingleton<KickToTargetsManager>.Instance;
			manager.SetMiniGame(StartMatchInfo.miniGameSelected);
			MonoBehaviorSingleton<MiniGameScoreboard>.Instance.Show();

			shooter = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetPlayerByIdx(0);
			// The targets stand on the goal line that Team1 attacks; the ball waits on its penalty
			// spot, two thirds of the area's depth out.
			Field field = MonoBehaviorSingleton<Field>.Instance;
			Vector3 goalPos = field.GetGoalPos(TeamSide.Team2);
			manager.transform.position = goalPos;
			spot = goalPos + Vector3.forward * (field.GetLength() * field.areaLengthPerc * 2f / 3f);

			if (StartMatchInfo.gameModeType == MatchModeType.KickBalls)
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToKickBalls(manager.refPoint, true);
			}
			else
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToKickToTargets(manager.refPoint, field.GetGoalTransform(TeamSide.Team2), true);
			}
			StartRound();
		}

		void StartRound()
		{
			shooter.CancelAllActions(true);
			Ball ball = MonoBehaviorSingleton<Ball>.Instance;
			ball.TelePort(spot);
			shooter.SetPosition(spot + Vector3.forward * 2f);
			shooter.FaceAt(MonoBehaviorSingleton<KickToTargetsManager>.Instance.transform.position);

			MonoBehaviorSingleton<KickToTargetsManager>.Instance.StartRound();
			MonoBehaviorSingleton<ShootDirectionMeter>.Instance.Show(shooter.GetProps().GetPenaltyShootSkillLevelNorm());
			aiming = true;
		}

		protected override void OnUpdate()
		{
			if (over)
			{
				return;
			}
			MiniGameScoreboard scoreboard = MonoBehaviorSingleton<MiniGameScoreboard>.Instance;
			if (scoreboard.IsTimeOver())
			{
				over = true;
				MonoBehaviorSingleton<ShootDirectionMeter>.Instance.HideNow();
				StartMatchInfo.miniGameResult = new MiniGameResultData
				{
					skulliesAmount = scoreboard.GetSkulliesAmountValue(),
					gemsAmount = scoreboard.GetGemsAmountValue(),
					xpAmount = scoreboard.GetXPAmountValue(),
					currentScore = scoreboard.GetScore(),
					lastHighScore = scoreboard.GetInitialHiScore()
				};
				MonoBehaviorSingleton<MatchManager>.Instance.SetTimeOver();
				MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("minigameresultscreen");
				return;
			}
			accumTime += Time.deltaTime;
			if (!aiming && accumTime >= NextRoundDelay)
			{
				StartRound();
			}
		}

		/// <summary>
		/// A press (and the tap after it) stops the meter and kicks at that point of the goal line,
		/// as the shooter sees it (Team1 faces -z), low over the ground where the targets stand.
		/// </summary>
		public override void OnActionShootDown()
		{
			if (!aiming || over)
			{
				return;
			}
			ShootDirectionMeter meter = MonoBehaviorSingleton<ShootDirectionMeter>.Instance;
			meter.Stop();
			float side = -meter.GetMarkerPos();
			meter.Hide();
			Vector3 target = MonoBehaviorSingleton<KickToTargetsManager>.Instance.transform.position + new Vector3(side * MonoBehaviorSingleton<Field>.Instance.GetGoalWidth() / 2f, 0f, 0f);
			shooter.StartAction_PenaltyKick(target, KickForceNorm, 0f);
			aiming = false;
			accumTime = 0f;
		}
	}
}
