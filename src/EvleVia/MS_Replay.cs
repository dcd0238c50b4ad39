/*
 * Runs the interactive replay after playback has begun. It stores the shooter from the blackboard
 * "targetPlayer" entry and the opposing goalkeeper, then reacts each frame to the replay UI mode.
 * In Basic mode a tap above the bottom strip exits, and the camera moves to a random replay angle
 * every five seconds. In Controls mode the slider follows playback time, drags orbit the camera,
 * and pinches and the mouse wheel zoom. Stop requests always exit; a finished replay exits only in
 * Basic mode.
 */
using UnityEngine;
using SpawnId = EvleVia.WorldObjectToken;

namespace EvleVia
{
	public class MS_Replay : FFActionTask
	{
		/// <summary>
		/// Reference screen height; the strip heights below are scaled by Screen.height /
		/// RefHeight.
		/// </summary>
		const float RefHeight = 1334.0f;
		const float RefHeightControlsUIPosY = 350.0f;
		const float RefHeightBasicUIPosY = 140.0f;

		/// <summary>
		/// Last pointer position and pinch distance, kept between frames so each update applies
		/// only the change since the previous one.
		/// </summary>
		float prevPosX = 0.0f;
		float prevPosY = 0.0f;
		float prevDistance = 0.0f;
		PlayerLogic shooter;
		PlayerLogic gk;
		/// <summary>
		/// Wall-clock time of the last camera switch, so the five-second interval ignores game time
		/// scale.
		/// </summary>
		System.DateTime updateCamTimeStamp;

		/// <summary>
		/// Stays true until a pinch's first distance is taken, and is reset when all touches lift
		/// so the next pinch starts from a fresh baseline.
		/// </summary>
		bool takeFirstPinchDistance = true;

		public MS_Replay()
		{
		}

		public override MatchStateType GetStateType()
		{
			return MatchStateType.Replay;
		}

		protected override void OnExecute()
		{
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

			shooter = blackboard.GetValue<PlayerLogic>("targetPlayer");
			gk = shooter.GetOpposingTeam().GetGoalKeeper();

			updateCamTimeStamp = System.DateTime.Now;

            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(nameof(EvnWantToStopReplay), OnWantToStopReplay, nameof(MS_Replay));
			MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener(nameof(EvnReplayFinished), OnReplayFinished, nameof(MS_Replay));
        }

		protected override void OnStop()
		{
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener(nameof(EvnWantToStopReplay), OnWantToStopReplay, nameof(MS_Replay));
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener(nameof(EvnReplayFinished), OnReplayFinished, nameof(MS_Replay));
        }

		protected override void OnUpdate()
		{
			ReplayUI.ReplayUIMode mode = MonoBehaviorSingleton<ReplayUI>.Instance.GetReplayUIMode();
			if (mode == ReplayUI.ReplayUIMode.Basic)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// On a 1920-pixel-tall screen the threshold is 1920 × 140 / 1334 ≈ 201 px;
					// taps below it are left to the replay UI.
					if (Input.mousePosition.y > Screen.height * RefHeightBasicUIPosY / RefHeight)
					{
						Exit();
					}
				}

				UpdateCamera(gk.GetTeamSide());
			}
			else if(mode == ReplayUI.ReplayUIMode.Controls)
			{
				MonoBehaviorSingleton<ReplayUI>.Instance.slider.value = MonoBehaviorSingleton<MatchManager>.Instance.GetPlaybackNormalizedTime();
				// Gestures count only above the controls strip, about 504 px on a 1920-pixel-tall
				// screen; the mouse scroll after this block applies anywhere.
				if (Input.mousePosition.y > Screen.height * RefHeightControlsUIPosY / RefHeight)
				{
					if (Input.touchCount < 2 && Input.GetMouseButtonDown(0))
					{
						prevPosX = Input.mousePosition.x;
						prevPosY = Input.mousePosition.y;
					}
					else if (takeFirstPinchDistance && Input.touchCount == 2)
					{
						// The first two-finger frame records the baseline; the zoom step below
						// then sees no change for that frame.
						prevDistance = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);
						takeFirstPinchDistance = false;
					}
					else if (!takeFirstPinchDistance && Input.touchCount == 0)
					{
						takeFirstPinchDistance = true;
					}

					if (Input.touchCount < 2 && Input.GetMouseButton(0))
					{
						float deltaX = Input.mousePosition.x - prevPosX;
						float deltaY = Input.mousePosition.y - prevPosY;

						MonoBehaviorSingleton<GameCamera>.Instance.ChangeCamPosAndRot(-deltaX, -deltaY);
						prevPosX = Input.mousePosition.x;
						prevPosY = Input.mousePosition.y;
					}
					else if (Input.touchCount == 2)
					{
						float distance = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);
						// Previous minus current distance, so moving the fingers together gives a
						// positive change.
						MonoBehaviorSingleton<GameCamera>.Instance.ChangeCamDistance(prevDistance - distance);
						prevDistance = distance;
					}
				}
				//Mouse scroll behavior
				MonoBehaviorSingleton<GameCamera>.Instance.ChangeCamDistance(Input.mouseScrollDelta.y);
			}
		}

		void UpdateCamera(TeamSide gkTeamSide)
		{
			// Strictly more than 5 seconds must pass before the next switch.
			if ((System.DateTime.Now - updateCamTimeStamp).TotalSeconds > 5.0f)
			{
				updateCamTimeStamp = System.DateTime.Now;

				FieldLocation fieldPos = MonoBehaviorSingleton<Ball>.Instance.GetFieldPosition();
								
				// Each of the three framings has a one-in-three chance; the Team1 set is used when
				// the ball is in Side2 or Area2, the Team2 set otherwise.
				float random = Random.Range(0f, 1f);
				if (fieldPos == FieldLocation.Side2 || fieldPos == FieldLocation.Area2)
				{
					if (random < 0.33f)
						MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam1(gk, shooter);
					else if (random < 0.66f)
						MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam1Side(gk, shooter);
					else
						MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam1Back(gk, shooter);
				}
				else
				{
					if (random < 0.33f)
						MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam2(gk, shooter);
					else if(random < 0.66f)
						MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam2Side(gk, shooter);
					else
						MonoBehaviorSingleton<GameCamera>.Instance.SwitchToReplayTeam2Back(gk, shooter);
				}
			}
		}

		public override void OnActionPassDown()
		{
		}

		public void Exit()
		{
			// Playback is paused before the task ends.
			MonoBehaviorSingleton<MatchManager>.Instance.PausePlayback();
			EndAction(true);
		}

		void OnWantToStopReplay(object sender, GameEvent e)
		{
			Exit();
		}

        void OnReplayFinished(object sender, GameEvent e)
        {
			// In Controls mode the replay stays open after the end so the user can scrub.
			if(MonoBehaviorSingleton<ReplayUI>.Instance.GetReplayUIMode() == ReplayUI.ReplayUIMode.Basic)
				Exit();
        }
    }
}
