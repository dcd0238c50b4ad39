/*
 * Walks a goalkeeper sideways toward x = 0 at 2 units per second, choosing left or right from its
 * current side and setting the matching sideways animation. It finishes once within 0.1 of the
 * centre and resets that animation to Center.
 */
using UnityEngine;

public class PA_GoalKeeperMoveToCenter : PlayerAction
{
	private enum State {None, WalkToCenter}
	private State state;
	private float accumTime;
	private float walkDir;
	private Vector3 delta;
	
	public PA_GoalKeeperMoveToCenter(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.GoalKeeperMoveToCenter;
		state = State.None;
		isCancellable = true;
	}

	public override string GetName()
	{
		return "GoalKeeperMoveToCenter";
	}

	public override string GetDebugName()
	{
		return "GoalKeeperMoveToCenter";
	}

	public void SetStartParams()
	{

	}
	
	protected override void OnStart()
	{
		base.OnStart();
		
		playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
		
		playerAnimator.SetBool(PlayerAnimatorParameters.IsGoalKeeper, true);
		// A keeper standing exactly at x = 0 walks right.
		if (player.Position.x > 0)
		{
			walkDir = -2f;
			playerAnimator.SetInteger(PlayerAnimatorParameters.MoveSideway, (int)GoalKeeperMovementSideway.Left);
		}
		else
		{
			walkDir = 2f;
			playerAnimator.SetInteger(PlayerAnimatorParameters.MoveSideway, (int)GoalKeeperMovementSideway.Right);
		}	

		state = State.WalkToCenter;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		
		switch (state)
		{
			case State.WalkToCenter:
				// update my pos
				delta = new Vector3(walkDir*Time.deltaTime,0,0);
				player.MoveToPos(player.Position + delta);

				// Finishes within 0.1 of the centre; for example, from x = 1 at 60 fps each step
				// is about 0.033, so it takes about 27 frames.
				if (Mathf.Abs(player.Position.x) <= 0.1f)
				{
					playerAnimator.SetInteger(PlayerAnimatorParameters.MoveSideway, (int)GoalKeeperMovementSideway.Center);
					SetActionFinished();
					state = State.None;
				}
				break;
		}
	}
}
