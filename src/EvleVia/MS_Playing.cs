/*
 * Runs in-play control of the controlled player. Each frame it refreshes the controlled player and
 * advances the shot power meter, while input callbacks (move, swipe, tap, shoot and sprint
 * buttons) turn touches into run, pass, shot, dribble, tackle and steal actions. Every input
 * handler acts on the player picked at the last update, and the kick target is shared between the
 * two shot paths. A swipe shot fires at once. A shoot-button shot starts charging in
 * OnActionShootDown, OnUpdate fills the meter, and release or a full meter calls KickToGoal. While
 * active it also turns the ball leaving the field into goal-kick or throw-in events.
 */
using System;
using UnityEngine;
using SpawnId = EvleVia.WorldObjectToken;

namespace EvleVia
{
	public class MS_Playing : FFActionTask
	{
		/// <summary>
		/// Largest angle between the aim direction and the direction to a team mate at which that
		/// mate still receives the pass; beyond it the pass goes out with no receiver.
		/// </summary>
		const float MaxAnglePassTolerance = 30; // in degrees

		/// <summary>
		/// Refreshed from TeamManager on every OnUpdate; the input handlers read this cached value,
		/// so it is null until the first update.
		/// </summary>
		private PlayerLogic controlledPlayer;
		/// <summary>
		/// True while the shoot button is held and the power meter is charging; cleared on release
		/// or when the meter fills.
		/// </summary>
		private bool isShooting = false;
        private bool isGlobePassInProgress = false;
		/// <summary>
		/// Shot power, nominally 0..1; OnSwipe sets it from swipe length and OnUpdate grows it
		/// while charging, so one frame's step can carry it slightly past 1.
		/// </summary>
		private float shootingPowerNorm = 0;
		private float accumTimeActionMode;
		private SpecialAction selectedSpecialAction;
		/// <summary>
		/// Goal point aimed at by the last shot, written by both KickToGoal and OnSwipe.
		/// </summary>
		private Vector3 targetPos;

		public MS_Playing()
		{

		}

		public override MatchStateType GetStateType()
		{
			return MatchStateType.Playing;
		}

		protected override string OnInit()
		{
			return null;
		}

		protected override void OnExecute()
		{
			// Becomes the match's current state, restarts the clock and subscribes to
			// out-of-bounds events; OnStop removes the same listener so it does not stay attached
			// after this state ends.
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);
			MonoBehaviorSingleton<Scoreboard>.Instance.UnPauseTimer();
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(nameof(EvnOutOfBounds), OnOutOfBounds, nameof(MS_Playing));
			isShooting = false;

        }

        protected override void OnStop()
		{
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener(nameof(EvnOutOfBounds), OnOutOfBounds, nameof(MS_Playing));
        }

		protected override void OnUpdate()
		{
			// Picked every frame so that a change of controlled player reaches the next input
			// callback.
			controlledPlayer = MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer();
			if (isShooting || isGlobePassInProgress)
			{
				// The meter fills at 2 per unscaled second, so a full charge takes 0.5 s whatever
				// the time scale; after 0.3 s of holding the power is 0.6.
				shootingPowerNorm += Time.unscaledDeltaTime * 2f;
				MonoBehaviorSingleton<ShootForceMeter>.Instance.UpdateKickPower(shootingPowerNorm);
				// A full meter fires the action automatically, so holding the button longer cannot
				// raise the power further.
				if (shootingPowerNorm >= 1f)
				{
					if (isShooting)
					{
						KickToGoal(shootingPowerNorm);
					}
					else
					{
						// Globe pass with no receiver named.
						controlledPlayer.StartAction_PassBallGlobe(null, true);
						controlledPlayer.StopMove();
					}
					isShooting = false;
					isGlobePassInProgress = false;
					// Clearing both flags before hiding the meter stops charging from the next
					// frame on.
					MonoBehaviorSingleton<ShootForceMeter>.Instance.Hide();
				}
			}
		}

		/// <summary>
		/// Kicks at the Team2 goal, aiming by the player's facing; it does nothing if there is no
		/// controlled player or that player lacks the ball.
		/// </summary>
		private void KickToGoal(float shootPower)
		{
			if( (controlledPlayer == null) || !controlledPlayer.HasBall() )
			{
				return;
			}

			targetPos = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Middle, GoalRow.Middle);
			// Here we check the players angle to choose one of the 3 goal top positions (left, middle, right)
			Vector3 orientation = controlledPlayer.transform.rotation.eulerAngles;
			// eulerAngles.y lies in 0..360: below 160 aims top right, above 200 top left,
			// otherwise top middle; a yaw of 90 picks Right/Top, 180 Middle/Top and 270 Left/Top.
			if (orientation.y < 160f)
			{
				targetPos = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Right, GoalRow.Top);
			}
			else if(controlledPlayer.transform.rotation.eulerAngles.y > 200f)
			{
				targetPos = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Left, GoalRow.Top);
			}
            else
			{
				targetPos = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Middle, GoalRow.Top);
			}

			
			TeamActionManager teamActionManager = controlledPlayer.GetTeam().GetTeamActionManager();
            
            // In the tutorial the plain kick always uses a fixed power of 0.35.
            if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
            {
                Debug.Log("KickToGoal power modified");
                shootPower = 0.35f;
            }

            // With a completed super kick, the team's action manager is reset and the special kick
            // manager is entered with the player's super kick action before the special kick
            // starts.
            if ( teamActionManager.IsCompleteAndSuperKick() )
			{
				SpecialAction specialAction = SpecialActionTypeHelper.GetSpecialAction(controlledPlayer.GetSuperKickAction());
				controlledPlayer.GetTeam().GetTeamActionManager().Reset();
				MonoBehaviorSingleton<SpecialKickManager>.Instance.Enter(controlledPlayer, specialAction);
				controlledPlayer.StartAction_SpecialAction_KickToGoal(specialAction, targetPos, shootingPowerNorm, true);
			}
			else
			{
				controlledPlayer.StartAction_KickToGoal(targetPos, shootPower, 0f, null, true);
			}
		}

		/// <summary>
		/// Maps the joystick delta onto the ground plane (x to x, y to z). Input is ignored while a
		/// shot is charging, in special-action mode, with no controlled player, or while the player
		/// is locked.
		/// </summary>
		override public void OnMove(Vector2 deltaPos)
		{
			if(isShooting)
			{
				return;
			}

			if(MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode())
			{
				return;
			}

			if (controlledPlayer == null)
			{
				return;
			}

			if (controlledPlayer.IsLocked())
			{
				return;
			}

			//rotate player in direction
			PlayerAction action = controlledPlayer.GetCurrentAction();
			// A run already in progress is steered rather than restarted; a new run starts only
			// from idle or basic actions.
			if (action != null && action.GetActionType() == PlayerActionType.RunToDir)
			{
				PA_RunToDir runAction = action as PA_RunToDir;
				if (runAction != null)
				{
					runAction.ChangeDir(new Vector3(deltaPos.x, 0f, deltaPos.y), false);
				}
			}
			else if (controlledPlayer.IsIdleOrPerformingBasicActions())
			{
				controlledPlayer.StartAction_RunToDir(new Vector3(deltaPos.x, 0f, deltaPos.y), false);
			}
		}

		/// <summary>
		/// With the ball and free to act, a swipe shoots or passes; otherwise a swipe whose end
		/// points are more than 5 units apart is a tackle. The distance between the end points is
		/// also the drag length that sets shot power.
		/// </summary>
		public override void OnSwipe(Vector2 swipeDir, Vector3 wp1, Vector3 wp2)
		{
			if(MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode())
			{
				return;
			}

			if (controlledPlayer != null)
			{
				float dragDelta = Vector3.Distance(wp1, wp2);
				if (controlledPlayer.HasBall() &&
					controlledPlayer.IsIdleOrPerformingBasicActions())
				{
					// Signed angle from screen up, positive counter-clockwise: a straight-up swipe
					// gives 0, and a swipe leaning right gives a negative angle.
					float angle = Vector2.SignedAngle(Vector2.up, swipeDir);

					FieldLocation fieldPos = MonoBehaviorSingleton<Ball>.Instance.GetFieldPosition();
					// A shot needs a swipe within 60 degrees of up while the ball is in Side2 or
					// Area2; any other swipe becomes a pass.
					if((angle > -60f && angle < 60f) && (fieldPos == FieldLocation.Side2 || fieldPos == FieldLocation.Area2))
					{
						//SHOOT
						GoalCol col = GoalCol.Middle;
						// Swipes leaning right by 22 to 60 degrees aim at GoalCol.Left, those
						// leaning left by the same amount aim at GoalCol.Right, and the central 44
						// degrees aim at Middle.
						if (angle > -60f && angle < -22f)
						{
							col = GoalCol.Left;
						}
						else if (angle > 22f && angle < 60f)
						{
							col = GoalCol.Right;
						}

						GoalRow row = GoalRow.Top;
						// Shot height is random: a roll below 0.33 picks bottom, below 0.66
						// middle, otherwise top.
						float random = RandomTable.GetRandom();
						if(random < 0.33f)
						{
							row = GoalRow.Bottom;
						}
						else if(random < 0.66f)
						{
							row = GoalRow.Middle;
						}

						targetPos = GoalInfo.GetGoalSection(TeamSide.Team2, col, row);

                        // we clamp the shooting power so we don't get too strong or too weak shots
                        shootingPowerNorm = Mathf.Clamp((Mathf.Clamp(dragDelta, 10, 25) - 10) / 15, 0.3f, 0.7f);

                        // Drag length is clamped to [10,25], mapped to [0,1] and clamped again to
                        // [0.3,0.7]: a drag of 16 gives 0.4, 5 gives 0.3 and 30 gives 0.7. The
                        // tutorial then overrides the column and the power.
                        if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
                        {
                            Debug.Log("Tutorial active, direction and force corrected");
                            // direction and force are simplified for the tutorial
                            if (col == GoalCol.Middle) col = GoalCol.Left;
                            if (col == GoalCol.FarRight) col = GoalCol.Right;
							if(row == GoalRow.OverTop) row = GoalRow.Top;							
							shootingPowerNorm = 0.35f;
                        }

						TeamActionManager teamActionManager = controlledPlayer.GetTeam().GetTeamActionManager();
						// Unlike KickToGoal, this path uses the team's currently selected special
						// action for the super kick.
						SpecialAction currentAction = teamActionManager.GetSelectedAction();
						if(teamActionManager.IsCompleteAndSuperKick())
						{
							controlledPlayer.GetTeam().GetTeamActionManager().Reset();
							MonoBehaviorSingleton<SpecialKickManager>.Instance.Enter(controlledPlayer, currentAction);
							controlledPlayer.StartAction_SpecialAction_KickToGoal(currentAction, targetPos, shootingPowerNorm, true);
						}
						else
						{
							controlledPlayer.StartAction_KickToGoal(targetPos, shootingPowerNorm, 0f, null, true);
						}
					}
					else
					{
						//do a pass to someone (globe or ground)
						PlayerLogic recPlayer = PlayerLogicHelper.GetClosestTeamPlayerInDirection(controlledPlayer, swipeDir, 1000f);
						Vector3 controlledPlayerToRecPlayer;
						Vector3 swipeDirV3;

						// The receiver is the closest team mate in the swipe direction, checked
						// below against the swipe's own world direction.
						controlledPlayerToRecPlayer = (recPlayer.Position - controlledPlayer.Position).normalized;
						swipeDirV3 = (wp2 - wp1).normalized;

						float angleP = AngleUtil.Normalize(Vector3.Angle(swipeDirV3, controlledPlayerToRecPlayer));
						// A receiver more than 30 degrees off the swipe direction is dropped.
						if (angleP > MaxAnglePassTolerance)
						{
							recPlayer = null;
						}

						// Ground-pass range grows with shooting precision: 15 at precision 0, 100
						// at 1, 57.5 at 0.5.
						float globePassRadiusThreshold = Mathf.Lerp(15f, 100f, controlledPlayer.GetProps().GetShootPrecisionN());
						// With no receiver the distance equals the threshold and fails the strict
						// less-than test, so the result is a globe pass with a null receiver.
						float distanceToRecPlayer = (recPlayer != null) ? Vector3.Distance(recPlayer.Position, controlledPlayer.Position) : globePassRadiusThreshold;
						// Near receivers and goalkeepers at any range get a ground pass; with a
						// threshold of 57.5, a mate 40 away gets a ground pass and one 70 away
						// gets a globe pass.
						if (distanceToRecPlayer < globePassRadiusThreshold ||
							recPlayer != null && recPlayer.IsGoalKeeper())
						{
							//DO a ground pass/shot
							controlledPlayer.StartAction_PassBall(recPlayer, PassType.Ground, true);
						}
						else
						{
                            //DO a globe pass
                            controlledPlayer.StartAction_PassBallGlobe(recPlayer, true);
						}
						controlledPlayer.StopMove();
					}
				}
				else if(dragDelta > 5)
				{
					//Tackle for any direction
					controlledPlayer.StartAction_Tackle(true);
				}
			}
		}
		/// <summary>
		/// A tap anywhere outside the action button corner dribbles when Team1 has the ball;
		/// otherwise it runs the pass or switch-player logic.
		/// </summary>
		public override void OnTapDown(Vector2 screenPos)
		{
            // Both coordinates are compared with 15% of screen height, so the ignored area is a
            // square; on a 1080-pixel-tall screen it covers 162 by 162 pixels from the corner.
            Debug.Log("MS_Playing.OnTapDown");

            // This avoids input in the ActionButton area.
            if ((screenPos.x < 0.15f * Screen.height) && (screenPos.y < 0.15f * Screen.height))
            {
                Debug.Log("OnTapDown ignored because the tap was on the action button area");
                return;
            }

            if (MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode())
			{
				return;
			}

			if(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().HasBall())
			{
				OnDribbleDown();
			}
			else
			{
				OnActionPassDown();
            }
        }

		/// <summary>
		/// Sprint affects only a current run-to-direction action; every other action ignores it.
		/// </summary>
		public override void OnSprintKeyDown()
		{
			if (controlledPlayer != null)
			{
				PlayerAction action = controlledPlayer.GetCurrentAction();
				if (action != null)
				{
					PA_RunToDir runAction = action as PA_RunToDir;
					if (runAction != null)
					{
						runAction.SprintKey(true);
					}
				}
			}
		}

		public override void OnSprintKeyUp()
		{
			if (controlledPlayer != null)
			{
				PlayerAction action = controlledPlayer.GetCurrentAction();
				if (action != null)
				{
					PA_RunToDir runAction = action as PA_RunToDir;
					if(runAction != null)
					{
						runAction.SprintKey(false);
					}
				}
			}
		}

		/// <summary>
		/// With the ball and free to act, passes to the closest team mate the player is looking at,
		/// using the swipe pass's angle and distance rules measured from the player's forward
		/// vector. Without the ball it switches control to the Team1 player chosen for defending
		/// the ball.
		/// </summary>
		override public void OnActionPassDown()
		{
			if(MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode())
			{
				return;
			}

			if (controlledPlayer != null &&
				controlledPlayer.HasBall())
			{
				//pass
				if (controlledPlayer.IsIdleOrPerformingBasicActions())
				{
					PlayerLogic recPlayer = PlayerLogicHelper.GetCloserLookingAtPlayer(controlledPlayer, true);
					if(recPlayer == null)
					{
						// With no candidate receiver no pass happens at all, unlike the swipe
						// path.
						return;
					}

					Vector3 dirToPlayer;
					dirToPlayer = (recPlayer.Position - controlledPlayer.Position).normalized;
					float angle = AngleUtil.Normalize(Vector3.Angle( controlledPlayer.transform.forward,  dirToPlayer ));
                    if (angle > MaxAnglePassTolerance)
                    {
                        recPlayer = null;
                    }

                    float globePassRadiusThreshold = Mathf.Lerp(15f, 100f, controlledPlayer.GetProps().GetShootPrecisionN());
                    float distanceToRecPlayer = (recPlayer != null) ? Vector3.Distance(recPlayer.Position, controlledPlayer.Position) : globePassRadiusThreshold;

					if (distanceToRecPlayer < globePassRadiusThreshold ||
						recPlayer != null && recPlayer.IsGoalKeeper())
					{
						//DO a ground pass/shot
						controlledPlayer.StartAction_PassBall(recPlayer, PassType.Ground, true);
					}
					else
					{
						//DO a globe pass
						controlledPlayer.StartAction_PassBallGlobe(recPlayer, true);
					}
					controlledPlayer.StopMove();
				}
			}
			else
			{
				//controlled player change without any movement
				PlayerLogic newControlledPlayer = PlayerLogicHelper.GetClosestPlayerToBallInDefense(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1(), controlledPlayer);
				MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(newControlledPlayer, false);
			}
		}

        public override void OnActionEnterActionModeDown()
        {
        }

		/// <summary>
		/// Does nothing in special-action mode. With the ball and free to act it starts charging
		/// the meter from 0; without the ball it attempts a steal.
		/// </summary>
		override public void OnActionShootDown()
		{
			if(MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode())
			{
			}
			else if(controlledPlayer.HasBall())
			{
				if (controlledPlayer.IsIdleOrPerformingBasicActions())
				{
					isShooting = true;
					shootingPowerNorm = 0;
					MonoBehaviorSingleton<ShootForceMeter>.Instance.Show(0f);
                }
            }
            else
			{
				controlledPlayer.StartAction_AttemptSteal(true);
			}
		}

		override public void OnActionShootUp()
		{
			// Release fires the kick at the charged power; if the meter already filled, isShooting
			// is already false and the release does nothing.
			if(isShooting && !MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode())
			{
				isShooting = false;
				MonoBehaviorSingleton<ShootForceMeter>.Instance.Hide();
				KickToGoal(shootingPowerNorm);
			}
        }

		/// <summary>
		/// Picks one of three dribbles with equal odds: a roll below 0.33 gives RollJump, below
		/// 0.66 ManySteps, otherwise JumpDribble.
		/// </summary>
		public override void OnDribbleDown()
		{
			if(controlledPlayer.HasBall() &&
				controlledPlayer.IsIdleOrPerformingBasicActions())
			{
                DribbleType dribbleType = DribbleType.JumpDribble;
                float jump = UnityEngine.Random.Range(0f, 1f);
                if (jump < 0.33f)
                    dribbleType = DribbleType.RollJump;
                else if (jump < 0.66f)
                    dribbleType = DribbleType.ManySteps;
                else
                    dribbleType = DribbleType.JumpDribble;

                controlledPlayer.StartAction_Dribble(dribbleType, true);
			}
		}

		public override void OnTackleDown()
		{
			if(controlledPlayer.IsIdleOrPerformingBasicActions())
			{
				controlledPlayer.StartAction_Tackle(true);
			}
		}

		public override void OnTackleUp()
		{
        }

		public override void OnCancel()
		{
			MonoBehaviorSingleton<GameCamera>.Instance.SwitchToNormal(false);
		}

		/// <summary>
		/// Always returns true: the target stumbles, with a fall angle taken from the angle between
		/// the two players' facings, and ball ownership passes to the source player.
		/// </summary>
		public bool AttemptStealBallToPlayer(PlayerLogic playerSrc, PlayerLogic playerTarget)
		{
			Vector3 forwardPlayerSrc = playerSrc.transform.forward;
			Vector3 forwardPlayerTarget = playerTarget.transform.forward;
			float angle = Vector3.Angle(forwardPlayerSrc, forwardPlayerTarget);

			playerTarget.StartAction_FallDown(angle, FallDownType.Stumble, true);
			MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(playerSrc, true);
			return true;
		}

        /// <summary>
        /// Turns the ball leaving the field into a restart event; the bool passed with each event
        /// is whether the ball's x position is positive.
        /// </summary>
        void OnOutOfBounds(object sender, GameEvent e)
        {
			EvnOutOfBounds evnOutOfBounds = e as EvnOutOfBounds;
			if (evnOutOfBounds == null)
				return;
			
			FieldLocation oobLocation = evnOutOfBounds.GetBallFieldPosition();
			switch (oobLocation)
			{
                case FieldLocation.OOBDown:
                    //Goal kick red team
                    MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnGoalKick(TeamSide.Team1, MonoBehaviorSingleton<Ball>.Instance.Position.x > 0));
                    break;

				case FieldLocation.OOBUp:
					//Goal kick green team
                    MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnGoalKick(TeamSide.Team2, MonoBehaviorSingleton<Ball>.Instance.Position.x > 0));
                    break;

                case FieldLocation.OOBRight:
				case FieldLocation.OOBLeft:
					//throw-in depending on last ball controlled
					PlayerLogic lastPlayerOwner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
					if (lastPlayerOwner == null)
						lastPlayerOwner = MonoBehaviorSingleton<Ball>.Instance.GetLastPlayerOwner();


					// The throw-in goes to the team opposite the last owner, along with the ball's
					// z position.
					if (lastPlayerOwner.GetTeamSide() == TeamSide.Team2)
					{
                        Debug.LogFormat("ThrowIn for TeamSide.Team1 ball.x: {0}", MonoBehaviorSingleton<Ball>.Instance.Position.x);
                        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnThrowIn(TeamSide.Team1, MonoBehaviorSingleton<Ball>.Instance.Position.z, MonoBehaviorSingleton<Ball>.Instance.Position.x > 0));
					}
					else
					{
                        Debug.LogFormat("ThrowIn for TeamSide.Team2 ball.x: {0}", MonoBehaviorSingleton<Ball>.Instance.Position.x);
                        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnThrowIn(TeamSide.Team2, MonoBehaviorSingleton<Ball>.Instance.Position.z, MonoBehaviorSingleton<Ball>.Instance.Position.x > 0));
					}
					break;
			}
        }
    }
}
