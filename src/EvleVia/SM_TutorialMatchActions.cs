/*
 * Base tutorial match task that turns touch input into player actions. The permission flags come
 * from SetActionsAllowed, which runs on execute and on every update, so subclasses can open or
 * close moves as the tutorial advances. OnExecute registers the task as MatchManager's current
 * state and, outside defense tutorials, hands control to the ball owner. OnUpdate then tracks
 * whichever player TeamManager controls, and the input handlers shoot at Team2's goal, pass, or
 * switch players.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace EvleVia
{
    public class SM_TutorialMatchActions : FFActionTask
    {
		/// <summary>
		/// These flags stay false until a subclass's SetActionsAllowed assigns them, and the input
		/// handlers read them on every call.
		/// </summary>
		protected bool canMove;
		protected bool canPass;
		protected bool canSelectPlayer;
		protected bool canShoot;
		protected bool actionModeEnabled;

		protected PlayerLogic controlledPlayer;
		/// <summary>
		/// SpecialActionStart stores this value and SpecialActionEnd uses it.
		/// </summary>
		private SpecialAction selectedSpecialAction;

		public override MatchStateType GetStateType() { 
			return MatchStateType.Playing; 
		}

		protected override string OnInit() 
		{ 
            // Cancels whatever the ball owner was doing before this tutorial step takes over; if
            // no one owns the ball, nothing is cancelled.
            PlayerLogic ballPlayerOwner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
            if (ballPlayerOwner != null)
                ballPlayerOwner.CancelAllActions(true);

			return null; 
		}

		/// <summary>
		/// This hook is empty; overrides call base first and then assign the flags from
		/// TutorialManager.
		/// </summary>
		protected virtual void SetActionsAllowed()
		{
		}

        protected override void OnExecute()
        {
			SetActionsAllowed();
			MonoBehaviorSingleton<MatchManager>.Instance.SetCurrentState(this);

			// In the defense tutorial the controlled player is not changed here, and OnUpdate
			// picks up whoever TeamManager already controls.
			if(MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() != TutorialType.DEFENSE)
			{
				controlledPlayer = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
				MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(controlledPlayer, true);
			}
        }

		protected override void OnUpdate() 
		{
			SetActionsAllowed();

			// Re-reading this every frame keeps controlledPlayer in step with changes made
			// elsewhere, such as the player switch in OnActionPassDown.
			controlledPlayer = MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer();
		}
		

		public override void OnMove(Vector2 deltaPos)
		{
			if (!canMove) return;
			
			// 控制方向，不能直接调用 StartAction_RunToDir
			if(controlledPlayer != null) 
			{
                PlayerAction playerAction = controlledPlayer.GetCurrentAction();
				// A run that is already going only gets a new direction, and the 2D input maps to
				// the ground plane as (x, 0, y).
				if (playerAction != null && playerAction.GetActionType()==PlayerActionType.RunToDir)
				{
                    (playerAction as PA_RunToDir)?.ChangeDir(new Vector3(deltaPos.x, 0, deltaPos.y), false, null);
				}
				// 不会中断已经由 AI 设置好的一些列动作
                else if (controlledPlayer.IsIdleOrPerformingBasicActions())
                {
                    controlledPlayer.StartAction_RunToDir(new Vector3(deltaPos.x, 0, deltaPos.y), false, null, true);
                }
			}
		}
		
		public override void OnSwipe(Vector2 swipeDir, Vector3 wp1, Vector3 wp2)
		{
			if(controlledPlayer != null && controlledPlayer.HasBall())
			{
				// The angle is measured from screen-up, positive counterclockwise: a swipe of (1,
				// 1) gives -45 and a swipe of (-1, 0) gives 90.
				float swipeAngle = Vector2.SignedAngle(Vector2.up, swipeDir);

                // A shot needs shoot permission, an angle strictly between -60 and 60, and the
                // ball in Side2 or Area2. Any other swipe, including an upward one elsewhere on
                // the field, falls through to a ground pass to the closest teammate if passing is
                // allowed.
                FieldLocation ballPosition = MonoBehaviorSingleton<Ball>.Instance.GetFieldPosition();

                // Attacker team
                if (canShoot && (-60 < swipeAngle) && (swipeAngle < 60) && (ballPosition == FieldLocation.Side2 || ballPosition == FieldLocation.Area2))
                {
                    KickToGoal();
                }
                else if (canPass)
                {
                    var closestPlayer = PlayerLogicHelper.GetClosestPlayer(controlledPlayer, controlledPlayer.GetTeam(), null, false);
                    if (closestPlayer != null)
                    {
                        controlledPlayer.StartAction_PassBall(closestPlayer, PassType.Ground, true);
                    }
                }
            }
		}

        /// <summary>
        /// Shoots at a section of Team2's goal chosen from the player's facing, with a fixed power
        /// of 0.2; it does nothing without shoot permission or possession.
        /// </summary>
        void KickToGoal()
        {
            if (!canShoot)
                return;

            float shootPower = 0.2f;

            if (controlledPlayer == null || !controlledPlayer.HasBall())
            {
                return;
            }

            Vector3 kickToPosition = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Right, GoalRow.Middle);
            var rotation = controlledPlayer.transform.rotation;
            Vector3 attackerRotation = rotation.eulerAngles;


            // eulerAngles.y lies in [0, 360). A value below 160 aims at the top right and anything
            // else aims at the top left, so yaw 90 gives Right/Top and yaw 180 gives Left/Top. The
            // initial Right/Middle value is always replaced.
            if (attackerRotation.y < 160)//Player is going to shoot to the top right corner
                kickToPosition = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Right, GoalRow.Top);
            else if (controlledPlayer.transform.rotation.eulerAngles.y > 200)//Player is going to shoot to the top left corner
                kickToPosition = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Left, GoalRow.Top);
            else//Player is going to shoot to the top left corner
                kickToPosition = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam2().GetGoal().GetGoalSection(GoalCol.Left, GoalRow.Top);

            controlledPlayer.StartAction_KickToGoal(kickToPosition, shootPower, 0, null, true);

        }

		/// <summary>
		/// Pressing does nothing; the shot is taken on release in OnActionShootUp.
		/// </summary>
		public override void OnActionShootDown() 
		{
			
		}
		
		
		public override void OnActionShootUp()
		{
            if (!canShoot)
                return;

			KickToGoal();
		}

		
		public override void OnActionPassDown() 
		{

			// A pass needs a controlled player who holds the ball and pass permission. Otherwise,
			// if selection is allowed, control moves to the Team1 player returned by
			// GetClosestPlayerToBallInDefense. Movement stops right after the pass starts.
			if(controlledPlayer != null && controlledPlayer.HasBall() && canPass) 
			{
				PlayerLogic closestPlayer = PlayerLogicHelper.GetClosestPlayer(controlledPlayer, controlledPlayer.GetTeam(), null, false);
				if(closestPlayer != null) 
				{
					controlledPlayer.StartAction_PassBall(closestPlayer, PassType.Ground, true);
					controlledPlayer.StopMove();
				}
			} 
			else if (canSelectPlayer) 
			{
                PlayerLogic closestPlayer = PlayerLogicHelper.GetClosestPlayerToBallInDefense(MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1(), controlledPlayer);
                MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(closestPlayer, false);
			}
		}
		
		public override void OnActionEnterActionModeDown() 
		{
			
		}


		/// <summary>
		/// Succeeds only when Team1's team action manager reports complete: it then resets that
		/// manager, stops the direction meter and shoots at once through SpecialActionEnd. The
		/// action is stored even when the call fails and returns false.
		/// </summary>
		public bool SpecialActionStart(SpecialAction selectedSpecialAction)
		{
			this.selectedSpecialAction = selectedSpecialAction;
            if (MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetTeamActionManager().IsComplete())
            {
                MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetTeamActionManager().Reset();

                MonoBehaviorSingleton<ShootDirectionMeter>.Instance.Stop();

                SpecialActionEnd();

                return true;
			} 
			else 
			{
				Debug.Log("Not enough energy"); 
                return false;
			}
		}
	
		public void  SpecialActionEnd() 
		{			
			float finalShootPower = 0.6f;

			// The marker position is scaled by half the goal width and negated, so with a goal
			// width of 6 a marker of 0.5 gives a lateral offset of -1.5.
			float lateral = MonoBehaviorSingleton<ShootDirectionMeter>.Instance.GetMarkerPos() * (MonoBehaviorSingleton<Field>.Instance.GetGoalWidth() / -2);
			// Height is 0.6 / 0.7 ≈ 0.857 of the goal height, about 1.71 for a height of 2. The z
			// coordinate is minus half the field length, for example -50 for a length of 100.
			float height = (finalShootPower / 0.7f) * MonoBehaviorSingleton<Field>.Instance.GetGoalHeight();
			float zCoord = MonoBehaviorSingleton<Field>.Instance.length/2 * -1;

			finalShootPower = Mathf.Clamp(finalShootPower, 0.3f, 1f);
		
			Vector3 kickPosition = new Vector3(lateral, height, zCoord);

            controlledPlayer.StartAction_SpecialAction_KickToGoal(selectedSpecialAction, kickPosition, finalShootPower, true);
		}
    }
}
