/*
 * Moves the goalkeeper sideways toward a world point while keeping it turned to the ball. OnStart
 * starts an evading move at the player's lateral walk speed and sets the guard and sideways-walk
 * animator flags. It finishes at once if the mover already reports it is done. OnUpdate faces the
 * ball every frame and finishes when the mover reports arrival.
 */
using UnityEngine;

public class PA_GoalKeeperWalkLateralToPoint : PlayerAction
{
	public const string Id = "GoalKeeperWalkLateralToPoint";

	private PlayerMover mover;
	private Vector3 targetWorldPos;

	public PA_GoalKeeperWalkLateralToPoint(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.GoalKeeperWalkLateralToPoint;
		isCancellable = true;
	}

	public override string GetName()
	{
		return Id;
	}

	public void SetStartParams(Vector3 pnt)
	{
		targetWorldPos = pnt;
	}

	/// <summary>
    /// Recommended if we don't want to trigger IsOveReach via action planning
	/// </summary>
	/// <param name="pnt">The point which we are going to walk laterally</param>
	public void ChangePoint(Vector3 pnt)
	{
		// mover is assigned only in OnStart, so this must run after the action has started; it
		// retargets the running move rather than starting a new one.
		targetWorldPos = pnt;
		mover.UpdateTargetPoint(targetWorldPos, false);
	}

	protected override void OnStart()
	{
		base.OnStart();

		playerAnimator.SetTrigger("finishAnim");

		mover = player.GetMover();

		float moveSpeed = playerProps.GetLateralWalkSpeed();
        mover.StartMoveEvade(targetWorldPos, moveSpeed);
        playerAnimator.SetBool("isGoalKeeper", true);
        playerAnimator.SetBool("guard", true);

        // A target the mover is already at finishes the action without setting the sideways
        // animation.
        if (!mover.IsFinished())
		{
			playerAnimator.SetInteger ("moveSideway", 1);
		}
		else
		{
			SetActionFinished();
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		player.FaceAtBall();

		if (mover.IsFinished())
		{
			playerAnimator.SetInteger ("moveSideway", 0);
			SetActionFinished ();
		}
	}

    protected override void OnCancel()
    {
        ExitAction();
    }

    public override void OnFinish()
    {
        ExitAction();
	}

    private void ExitAction()
    {
        // Both exit paths zero moveSideway, so the sideways walk animation stops on cancel as well
        // as on arrival.
        playerAnimator.SetInteger("moveSideway", 0);
    }
}
