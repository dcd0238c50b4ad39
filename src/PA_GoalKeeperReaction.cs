/*
 * Drives an AI goalkeeper's dive in response to a shot as a small state machine. SetStartParams
 * stores the target goal cell, the time until the ball arrives and a callback. OnStart then
 * decides the outcome (goal, miss, catch or bounce) and how long to wait before jumping. OnUpdate
 * waits out that delay and calls SetAnimatorFlags to start the dive animation and a sideways
 * drift. It then resolves contact with the ball and finishes once the dive animation time has run.
 * OnFinish reports the outcome through the callback, and both exit paths clear the ball's
 * goal-notified flag.
 */
using System;
using UnityEngine;
using Cinemachine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PA_GoalKeeperReaction : PlayerAction
{
	public const string Id = "PlayerGoalKeeperReaction";
	private const float MaxGoalKeeperMoveSpeed = 8f;

	private enum State
    {
		None,
        WaitForReaction,
		FlyingToCatch,
        FlyingComplete,
    }
	
    private State state;
	/// <summary>
	/// Counts up to timeToReact while waiting. It is reset to zero at the jump and then counts up
	/// to animTimeLen, so the dive length is measured from the jump.
	/// </summary>
	private float accumTime;
	private float eta;
	private bool willBeGoal;
	private GoalCol col;
	private GoalRow row;
	private PlayerMover mover;

    private float animTimeLen;
    private float animTouchFloorTimeLen;
	/// <summary>
	/// Time since the dive started. It is set to float.MinValue after the floor touch, so adding
	/// frame times keeps it negative and the stop check cannot fire again in this run.
	/// </summary>
	private float animAccumTime;
    private CatchRes catchType;
	
	private float timeToReact;
	private GoalKeeperReactionFinished onReactionFinished;
    private Transform neckTransform;

	public PA_GoalKeeperReaction(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.GoalKeeperReaction;
		isCancellable = false;
	}

	public override string GetName()
	{
		return Id;
	}

	public CatchRes GetCatchType()
	{
		return catchType;
	}

	public void SetStartParams(bool willBeGoal, Vector3 collisionPointWithGoal, GoalCol flyToCol, GoalRow flyToRow, float eta, GoalKeeperReactionFinished cb)
	{
		Reset();

        state = State.None;

        // In the tutorial the parameter is overwritten before it is stored, so OnStart takes the
        // goal branch.
        if(MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
        {
            willBeGoal = true;
        }

		this.col = flyToCol;
		this.row = flyToRow;
		this.eta = eta;
		this.willBeGoal = willBeGoal;
		this.onReactionFinished = cb;

		// The neck bone is the point the ball's distance is measured from in FlyingToCatch.
		this.neckTransform = player.GetAttachProxyBone();
	}

	protected override void OnStart()
	{
		base.OnStart();

		accumTime = 0f;
		animAccumTime = 0;

		mover = player.GetMover();

		playerAnimator.Play("GK Idle Guard");
		
		if (!willBeGoal)
		{
			// Shots over the top or to the far columns are misses whatever the keeper's skill.
			// Otherwise every penalty shot that is not a goal is caught, open-play shots ask the
			// solver whether the catch succeeds, and a failed catch becomes a bounce.
			if (row == GoalRow.OverTop || col == GoalCol.FarLeft || col == GoalCol.FarRight)
			{
				catchType = CatchRes.Miss;
			}
			else if (MonoBehaviorSingleton<MatchManager>.Instance.GetMatchStateType() == MatchStateType.Penalty || MatchActionSolver.GoalKeeperCatchBall(this.playerProps, MonoBehaviorSingleton<Ball>.Instance.GetBallInfo()))
			{
				catchType = CatchRes.Catch;
			}
			else
			{
				catchType = CatchRes.Bounce;
			}

			// Jump lead time: low and mid shots through the middle need only 0.2 s before arrival,
			// and everything else needs 0.4 s. For example, eta 1.0 gives a jump at 0.8 s or 0.6
			// s. An eta below the lead makes timeToReact negative, so the dive starts on the first
			// update.
			if (col == GoalCol.Middle)
			{
				if (row == GoalRow.Bottom || row == GoalRow.Middle)
				{
					timeToReact = eta - 0.2f;
				}
				else
				{
					timeToReact = eta - 0.4f;
				}
			}
			else
			{
				timeToReact = eta - 0.4f;
			}
		}
		else
		{
			catchType = CatchRes.Goal;
			timeToReact = eta - 0.2f;
		}

		// On a penalty that will be a goal, a failed intuition check sends the keeper the wrong
		// way: Left and Right swap, and any other column picks one of them at random. Only col
		// changes, so the catchType set above is unaffected and the flip only steers the animation
		// and drift.
		if (willBeGoal && MonoBehaviorSingleton<MatchManager>.Instance.IsCurrentStatePenalty() && !MatchActionSolver.PenaltyIntuitionCorrectGuess(playerProps))
        {
			if(col == GoalCol.Right)
            {
				col = GoalCol.Left;
			}else if(col == GoalCol.Left)
            {
				col = GoalCol.Right;
			}
			else
			{
				col = (RandomTable.GetRandom() < 0.5f)? GoalCol.Right : GoalCol.Left;
			}
		}

		// Player1's keeper is turned 180 degrees about Y and the other side's keeper to 0, so the
		// two keepers face opposite ways.
		if(player.GetTeamSide() == TeamSide.Player1)
        {
			player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else
		{
			player.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}

		state = State.WaitForReaction;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		float deltaTime = Time.deltaTime;
		switch (state)
		{
		case State.WaitForReaction:
			accumTime += deltaTime;
			if (accumTime >= timeToReact)
			{
				accumTime = 0;
				// Only catch and bounce need contact with the ball. Goal and miss go straight to
				// playing out the animation.
				if (catchType == CatchRes.Bounce || catchType == CatchRes.Catch)
				{
					state = State.FlyingToCatch;
				}
				else
				{
					if (catchType == CatchRes.Miss)
					{
						MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_CROWD_MISS);
					}

					state = State.FlyingComplete;
				}

                // Runs after the state change and sets animTimeLen and animTouchFloorTimeLen,
                // which the later states rely on.
                SetAnimatorFlags();
			}
			break;
		case State.FlyingToCatch:
			accumTime += deltaTime;
			BallInfo ballInfo = MonoBehaviorSingleton<Ball>.Instance.GetBallInfo();
            
			// Contact counts when the ball's z reaches half the field length in either direction,
			// or when the ball comes within 1.5 units in XZ of the neck bone.
			if (Mathf.Abs(ballInfo.Position.z) >= MonoBehaviorSingleton<Field>.Instance.GetLength() / 2  || ballInfo.Position.DistanceXZ(neckTransform.position) < 1.5f)
			{
                if (catchType == CatchRes.Catch)
				{
                    PlayerLogic shooter = MonoBehaviorSingleton<Ball>.Instance.GetLastPlayerOwner();
                    // Catch points go to the shooter's team only when the last owner belongs to
                    // the opposing side.
                    if (shooter != null && shooter.GetTeamSide() == player.GetOpposingTeamSide())
                    {
                        Debug.LogFormat("Catched ball from: {0}", shooter.GetName());
                        shooter.GetTeam().GetTeamActionManager().AddPointsPerCatchedBall();
                    }

                    
                    MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnGoalKeeperBallCatched(player.GetTeam().GetTeamSide(), MonoBehaviorSingleton<MatchManager>.Instance.IsCurrentStatePenalty()));

					MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player);


				}
				else
				{
					// A bounce reverses and halves the incoming velocity, then adds -2 plus 4
					// times a random draw sideways and -0.1 plus 0.2 times a draw vertically. With
					// velocity.x of 10 and a draw of 0.5, x becomes -5 - 2 + 2 = -5.
					Vector3 velocity = new Vector3(ballInfo.velocity.x * -0.5f - 2f + 4f * RandomTable.GetRandom(), ballInfo.velocity.y * -0.5f - 0.1f + 0.2f * RandomTable.GetRandom(), ballInfo.velocity.z * -0.5f);
					MonoBehaviorSingleton<Ball>.Instance.BounceWithVelocity(player, velocity);
				}

				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_BALL_CATCH);

                // In a penalty the save ends the kick: the ball is marked as already notified and
                // a penalty miss is dispatched for the shooting side.
                if(MonoBehaviorSingleton<MatchManager>.Instance.IsCurrentStatePenalty())
				{
                    Debug.LogFormat($"Penalty Miss GK Reaction CATCH");
					MonoBehaviorSingleton<Ball>.Instance.MarkGoalAsNotified();
                    MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnPenaltyMiss(player.GetOpposingTeamSide()));
                }

                state = State.FlyingComplete;
			}
            // Runs in the same frame as the contact check. Once the floor-touch time of 0.625 s
            // passes, the drift stops and the state moves on, even if the ball was never reached.
            animAccumTime += deltaTime;
            if(animAccumTime >= animTouchFloorTimeLen)
            {
                mover.StopMove();
                animAccumTime = float.MinValue;
                state = State.FlyingComplete;
            }

			break;
            case State.FlyingComplete:
            animAccumTime += deltaTime;
            if (animAccumTime >= animTouchFloorTimeLen)
            {
                mover.StopMove();
                animAccumTime = float.MinValue;
            }
            accumTime += deltaTime;
			if (accumTime >= animTimeLen)
			{
				SetActionFinished();
				state = State.None;

                // A penalty shot that missed the frame is reported only when the animation ends,
                // since nothing touched the ball.
                if(catchType == CatchRes.Miss
                  && MonoBehaviorSingleton<MatchManager>.Instance.IsCurrentStatePenalty())
                {
                    Debug.LogFormat($"Penalty Miss GK Reaction Penalty Miss by anim finish");
                    MonoBehaviorSingleton<Ball>.Instance.MarkGoalAsNotified();
                    
                    MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnPenaltyMiss(player.GetOpposingTeamSide()));
                }
            }

            break;
		}
	}

	protected override void OnCancel()
	{
		AnimatorHelper.ResetParameters(playerAnimator);
		playerAnimator.Play("GK Idle Not Guard");
        // Clears the flag that MarkGoalAsNotified sets during a penalty save; OnFinish does the
        // same.
        MonoBehaviorSingleton<Ball>.Instance.goalNotified = false;
    }

	public override void OnFinish()
	{
		playerAnimator.SetBool("catch", catchType == CatchRes.Catch);

		if (onReactionFinished != null)
		{
			onReactionFinished(catchType);
		}
        MonoBehaviorSingleton<Ball>.Instance.goalNotified = false;
    }

    /// <summary>
    /// Maps the target cell to animator parameters: leftright is 0 for the middle column and 1 for
    /// the sides, height runs 0 to 2 from bottom to top, and mirror is set for columns left of
    /// middle. It also sets animTimeLen: 1.75 s for side dives, 100/60 s for high middle dives and
    /// 62.5/60 s for low or mid middle dives.
    /// </summary>
    private void SetAnimatorFlags()
    {
        playerAnimator.SetBool("catch", catchType == CatchRes.Catch);

        animTouchFloorTimeLen = 0.625f;

        int leftRight, height;
        bool mirror;

        // For right-side columns, any row other than Top or Middle, OverTop included, uses the
        // bottom settings.
        if (col == GoalCol.Right || col == GoalCol.FarRight)
        {
            leftRight = 1;
            mirror = false;
            if (row == GoalRow.Top)
            {
                animTimeLen = 105f / 60f;
                height = 2;
            }
            else if (row == GoalRow.Middle)
            {
                animTimeLen = 105f / 60f;
                height = 1;
            }
            else// bottom
            {
                animTimeLen = 105f / 60f;
                height = 0;
            }
        }
        else if (col == GoalCol.Middle)
        {
            leftRight = 0;
            mirror = false;
            if (row == GoalRow.Top)
            {
                animTimeLen = 100f / 60f;
                height = 2;
            }
            else if (row == GoalRow.Middle)
            {
                animTimeLen = 1.0f / (60f / 62.5f);
                height = 1;
            }
            else if (row == GoalRow.OverTop)
            {
                animTimeLen = 100f / 60f;
                height = 2;
            }
            else// bottom
            {
                animTimeLen = 1.0f / (60f / 62.5f);
                height = 0;
            }
        }
        else
        {
            leftRight = 1;
            mirror = true;

            if (row == GoalRow.Top || row == GoalRow.OverTop)
            {
                animTimeLen = 105f / 60f;
                height = 2;
            }
            else if (row == GoalRow.Middle)
            {
                animTimeLen = 105f / 60f;
                height = 1;
            }
            else // bottom
            {
                animTimeLen = 105f / 60f;
                height = 0;
            }
        }

        playerAnimator.SetBool("isGoalKeeper", true);
        playerAnimator.SetTrigger("jump");
        playerAnimator.SetInteger("leftright", leftRight);
        playerAnimator.SetInteger("height", height);
        playerAnimator.SetBool("mirror", mirror);

        float sideWalkSpeed = 0f;

        if (leftRight == 1)
        {
            // Drift direction is the mirror sign times the team sign. A Right dive for Player1
            // gives -1 × 1 = -1, so the keeper drifts along negative x. Middle dives keep 0, so
            // the target is the current position.
            sideWalkSpeed = (mirror ? 1f : -1f) * (player.GetTeamSide() == TeamSide.Player1 ? 1f : -1f);
        }

        Vector3 sideWalkTarget = new Vector3(sideWalkSpeed, 0f, 0f);

        // The target is 100 units away, so the move does not end by arrival during the dive;
        // StopMove halts it at the floor-touch time.
        mover.StartMoveNoEvade(player.Position + sideWalkTarget * 100, 5f, false, false, false, true);
    }
}
