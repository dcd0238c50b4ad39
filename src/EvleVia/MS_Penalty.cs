using NodeCanvas.StateMachines;
using UnityEngine;

namespace EvleVia
{
	/// <summary>
	/// One penalty kick: the ball on the penalty spot, the shooter behind it and the keeper on the goal
	/// line. A human shooter stops the direction meter with a tap and kicks there; against a human
	/// keeper the CPU shooter picks a cell, the keeper's meter shows the predictions and a tap on the
	/// right one saves it. The keeper's reaction or the ball in the net tells a miss (EvnPenaltyMiss)
	/// or a goal (EvnPenaltyGoal), which the graph takes as the events PenaltyMiss and PenaltyGoal.
	/// The challenges count the kicks on PenaltyChallengesUI and the shoot-out alternates the sides,
	/// five kicks each and then one each until a round is won; when the series is decided the next
	/// entry ends the match (time over), and a challenge reports its result to the event and leaves
	/// the match scene.
	/// </summary>
	public class MS_Penalty : FFActionTask
	{
		const float KickForceNorm = 0.5f;
		const float CpuKickDelay = 1f;
		/// <summary>
		/// A kick that neither goes in nor is reported by the keeper within this time was a miss.
		/// </summary>
		const float ResultTimeout = 6f;
		const int ShootoutKicks = 5;

		enum Step { None, Aim, Guess, CpuKick, Kick, Result }

		Step step;
		float accumTime;
		PlayerLogic shooter;
		PlayerLogic keeper;
		Vector3 target;
		GoalCol shootCol;
		GoalRow shootRow;
		bool keeperGuessed;
		GoalCol keeperCol;

		readonly int[] shootoutKicks = new int[2];
		readonly int[] shootoutGoals = new int[2];

		public override MatchStateType GetStateType()
		{
			return MatchStateType.Penalty;
		}

		protected override void OnExecute()
		{
			MatchManager mm = MonoBehaviorSingleton<MatchManager>.Instance;
			mm.SetCurrentState(this);
			step = Step.None;

			if (IsSeriesOver())
			{
				EndSeries();
				return;
			}

			TeamManager teamManager = MonoBehaviorSingleton<TeamManager>.Instance;
			TeamSide shooterSide = TeamSide.Team1;
			shooter = null;
			switch (StartMatchInfo.gameModeType)
			{
				case MatchModeType.ShooterPenaltyChallenge:
					break;
				case MatchModeType.GoalkeeperPenaltyChallenge:
					shooterSide = TeamSide.Team2;
					break;
				case MatchModeType.ClassicPenaltiesShootout:
					shooterSide = shootoutKicks[0] > shootoutKicks[1] ? TeamSide.Team2 : TeamSide.Team1;
					break;
				default:
					// A foul's penalty: the fouled player kicks.
					shooter = mm.GetPenaltyShooter();
					break;
			}
			if (shooter == null)
			{
				shooter = PlayerLogicHelper.GetBestPenaltyShooterInField(teamManager.GetTeam(shooterSide));
			}
			shooterSide = shooter.GetTeamSide();
			keeper = shooter.GetOpposingTeam().GetGoalKeeper();
			mm.GetComponent<FSMOwner>().blackboard.SetValue("targetPlayer", shooter);

			// The last kick's keeper may still be in its reaction, held through the replay: it ends
			// here rather than report on this kick.
			teamManager.GetTeam1().ForceCancelAllActions();
			teamManager.GetTeam2().ForceCancelAllActions();
			shooter.CancelAllActions(true);
			keeper.CancelAllActions(true);
			if (shooter.GetTeam().GetGoalKeeper() != null)
			{
				shooter.GetTeam().GetGoalKeeper().CancelAllActions(true);
			}

			// The spot is two thirds of the penalty area's depth out from the goal line.
			Vector3 goalPos = MonoBehaviorSingleton<Field>.Instance.GetGoalPos(keeper.GetTeamSide());
			Vector3 toField = new Vector3(0f, 0f, -Mathf.Sign(goalPos.z));
			Vector3 spot = goalPos + toField * (MonoBehaviorSingleton<Field>.Instance.GetLength() * MonoBehaviorSingleton<Field>.Instance.areaLengthPerc * 2f / 3f);

			// The shooter is the ball's last owner, the scorer of its goal.
			Ball ball = MonoBehaviorSingleton<Ball>.Instance;
			ball.SetPlayerOwner(shooter);
			ball.TelePort(spot);
			ball.goalNotified = false;
			shooter.SetPosition(spot + toField * 2f);
			shooter.FaceAt(goalPos);
			keeper.SetPosition(goalPos + toField * 0.5f);
			keeper.FaceAt(spot);

			if (shooterSide == TeamSide.Team1)
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToPenaltyForTeam1(true);
			}
			else
			{
				MonoBehaviorSingleton<GameCamera>.Instance.SwitchToPenaltyForTeam2(true);
			}
			// The goalkeeper challenge's graph has no replay: the user's team is its keeper alone.
			if (StartMatchInfo.gameModeType != MatchModeType.GoalkeeperPenaltyChallenge)
			{
				mm.StartRecording();
			}
			MonoBehaviorSingleton<PauseButton>.Instance.Show();

			GameEventDispatcher dispatcher = MonoBehaviorSingleton<GameEventDispatcher>.Instance;
			dispatcher.AddListener(EvnPenaltyGoal.NAME, OnPenaltyGoal, "MS_Penalty");
			dispatcher.AddListener(EvnPenaltyMiss.NAME, OnPenaltyMiss, "MS_Penalty");

			accumTime = 0f;
			if (IsHuman(shooter))
			{
				MonoBehaviorSingleton<ShootDirectionMeter>.Instance.Show(shooter.GetProps().GetPenaltyShootSkillLevelNorm());
				step = Step.Aim;
			}
			else
			{
				// The CPU picks one of the nine cells of the goal.
				shootCol = (GoalCol)Random.Range((int)GoalCol.Left, (int)GoalCol.Right + 1);
				shootRow = (GoalRow)Random.Range((int)GoalRow.Bottom, (int)GoalRow.Top + 1);
				target = GoalInfo.GetGoalSection(keeper.GetTeamSide(), shootCol, shootRow);
				if (IsHuman(keeper))
				{
					MonoBehaviorSingleton<PenaltyGoalKeeperMeter>.Instance.Show(shooter.GetProps(), keeper.GetProps(), shootCol, shootRow);
					step = Step.Guess;
				}
				else
				{
					step = Step.CpuKick;
				}
			}
		}

		protected override void OnUpdate()
		{
			accumTime += Time.deltaTime;
			if (step == Step.CpuKick && accumTime >= CpuKickDelay)
			{
				Kick();
			}
			else if (step == Step.Kick && accumTime >= ResultTimeout)
			{
				SetResult(false);
			}
		}

		protected override void OnStop()
		{
			GameEventDispatcher dispatcher = MonoBehaviorSingleton<GameEventDispatcher>.Instance;
			dispatcher.RemoveListener(EvnPenaltyGoal.NAME, OnPenaltyGoal, "MS_Penalty");
			dispatcher.RemoveListener(EvnPenaltyMiss.NAME, OnPenaltyMiss, "MS_Penalty");
		}

		/// <summary>
		/// A press (and the tap after it) stops the meter the user is playing.
		/// </summary>
		public override void OnActionShootDown()
		{
			if (step == Step.Aim)
			{
				ShootDirectionMeter meter = MonoBehaviorSingleton<ShootDirectionMeter>.Instance;
				meter.Stop();
				// The meter reads left to right as the shooter sees the goal; Team1 faces -z.
				float side = meter.GetMarkerPos() * (shooter.GetTeamSide() == TeamSide.Team1 ? -1f : 1f);
				meter.Hide();
				target = GoalInfo.GetGoalSection(keeper.GetTeamSide(), GoalCol.Middle, GoalRow.Middle) + new Vector3(side * MonoBehaviorSingleton<Field>.Instance.GetGoalWidth() / 2f, 0f, 0f);
				GoalInfo.ClassifyGoalPoint(target, out shootCol, out shootRow);
				Kick();
			}
			else if (step == Step.Guess)
			{
				PenaltyGoalKeeperMeter meter = MonoBehaviorSingleton<PenaltyGoalKeeperMeter>.Instance;
				keeperGuessed = meter.Stop();
				float markerPos = meter.GetMarkerPos();
				keeperCol = keeperGuessed ? shootCol : markerPos < -0.35f ? GoalCol.Left : markerPos > 0.35f ? GoalCol.Right : GoalCol.Middle;
				meter.Hide();
				Kick();
			}
		}

		/// <summary>
		/// A CPU shot against the human keeper (MatchManager.SetShootToGoal): the keeper dives where the
		/// meter stopped and holds the ball when it stopped on the right prediction.
		/// </summary>
		public override void GoalKeeperFlyToBall(bool willBeGoal, Vector3 goalPos, float eta)
		{
			keeper.StartAction_ReactionHumanOnPenalty(keeperCol, shootRow, shootCol, shootRow, eta, keeperGuessed);
		}

		void Kick()
		{
			shooter.StartAction_PenaltyKick(target, KickForceNorm, 0f);
			accumTime = 0f;
			step = Step.Kick;
		}

		void OnPenaltyGoal(object sender, GameEvent e)
		{
			SetResult(true);
		}

		void OnPenaltyMiss(object sender, GameEvent e)
		{
			SetResult(false);
		}

		/// <summary>
		/// Counts the kick once, for the series it belongs to, and tells the graph.
		/// </summary>
		void SetResult(bool wasGoal)
		{
			if (step != Step.Kick)
			{
				return;
			}
			step = Step.Result;
			TeamSide ts = shooter.GetTeamSide();

			if (IsChallenge())
			{
				PenaltyChallengesUI ui = MonoBehaviorSingleton<PenaltyChallengesUI>.Instance;
				EventChallengeManager eventManager = MonoBehaviorSingleton<EventChallengeManager>.Instance;
				if (eventManager.isPlaying)
				{
					// The event's result holds this play's kicks, as its view shows one ball a kick.
					EventChallengePenaltyResult result = eventManager.currentOpenedEvent.GetEventResult<EventChallengePenaltyResult>();
					if (ui.GetGoalsNum() + ui.GetMissesNum() == 0)
					{
						result.penaltiesShootResult.Clear();
					}
					result.penaltiesShootResult.Add(wasGoal ? PenaltyShootResult.Goal : PenaltyShootResult.Miss);
				}
				ui.SetGoalOrMissForTeam(ts, wasGoal);
			}
			else if (StartMatchInfo.gameModeType == MatchModeType.ClassicPenaltiesShootout)
			{
				shootoutKicks[(int)ts]++;
				if (wasGoal)
				{
					shootoutGoals[(int)ts]++;
				}
			}
			if (wasGoal)
			{
				MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterPenaltyGoalForTeam(ts);
			}

			agent.GetComponent<FSMOwner>().SendEvent(wasGoal ? "PenaltyGoal" : "PenaltyMiss");
		}

		static bool IsChallenge()
		{
			return StartMatchInfo.gameModeType == MatchModeType.ShooterPenaltyChallenge || StartMatchInfo.gameModeType == MatchModeType.GoalkeeperPenaltyChallenge;
		}

		static bool IsHuman(PlayerLogic player)
		{
			return player.GetTeamSide() == TeamSide.Team1 && player.GetTeam().GetControlledBy() == ControlledBy.Player;
		}

		/// <summary>
		/// A challenge is over when every kick on its board is taken; a shoot-out when one side can no
		/// longer be caught in its five kicks, or after an even round of sudden death that one side won.
		/// </summary>
		bool IsSeriesOver()
		{
			if (IsChallenge())
			{
				PenaltyChallengesUI ui = MonoBehaviorSingleton<PenaltyChallengesUI>.Instance;
				return ui.GetGoalsNum() + ui.GetMissesNum() >= ui.shoots.Count;
			}
			if (StartMatchInfo.gameModeType != MatchModeType.ClassicPenaltiesShootout)
			{
				return false;
			}
			if (shootoutKicks[0] <= ShootoutKicks && shootoutKicks[1] <= ShootoutKicks)
			{
				return shootoutGoals[0] + ShootoutKicks - shootoutKicks[0] < shootoutGoals[1]
					|| shootoutGoals[1] + ShootoutKicks - shootoutKicks[1] < shootoutGoals[0]
					|| (shootoutKicks[0] == ShootoutKicks && shootoutKicks[1] == ShootoutKicks && shootoutGoals[0] != shootoutGoals[1]);
			}
			return shootoutKicks[0] == shootoutKicks[1] && shootoutGoals[0] != shootoutGoals[1];
		}

		/// <summary>
		/// Time over ends the match; a challenge played for an event reports its result (a tier adds
		/// the goals, or the keeper's saves, to its points; a plain penalty event is won by as many as
		/// it asks) and goes back to the menus.
		/// </summary>
		void EndSeries()
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetTimeOver();
			if (!IsChallenge())
			{
				return;
			}
			PenaltyChallengesUI ui = MonoBehaviorSingleton<PenaltyChallengesUI>.Instance;
			int points = StartMatchInfo.gameModeType == MatchModeType.GoalkeeperPenaltyChallenge ? ui.GetMissesNum() : ui.GetGoalsNum();
			EventChallengeManager eventManager = MonoBehaviorSingleton<EventChallengeManager>.Instance;
			if (eventManager.isPlaying)
			{
				IEventChallengeMilestones milestones = eventManager.currentOpenedEvent as IEventChallengeMilestones;
				bool won = milestones != null && milestones.HasMilestones() ? points > 0 : points >= eventManager.currentOpenedEvent.GetDataBaseDefinition().complete;
				if (won)
				{
					eventManager.SetOpenedEventWon(points);
				}
				else
				{
					eventManager.SetOpenedEventLost();
				}
			}
			MonoBehaviorSingleton<GameLogic>.Instance.LoadManagerSceneWithMissionsScreen();
		}
	}
}
