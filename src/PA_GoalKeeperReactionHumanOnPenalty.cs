/*
 * Plays a penalty dive for a keeper steered by a human, where the caller decides the dive cell and
 * whether the ball is stopped. SetStartParams takes the chosen keeper cell, the actual shot cell,
 * the time to arrival and the save result. OnStart turns these into a catch, miss or goal and a
 * jump lead time. OnUpdate waits, starts the dive through SetAnimatorFlags and hands the ball to
 * the keeper on contact. When the dive time runs out, it reports a penalty miss for any outcome
 * other than a goal. OnFinish stops the drift and passes the outcome to the callback.
 */
using System;
using UnityEngine;
using Cinemachine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PA_GoalKeeperReactionHumanOnPenalty : PlayerAction
{
	public const string Id = "PA_GoalKeeperReactionHumanOnPenalty";
	private const float MaxGoalKeeperMoveSpeed = 8f;

	private enum State
    {
		None,
        WaitForReaction,
		FlyingToCatch,
        FlyingComplete,
    }
	
    private State state;
	private float accumTime;
	private Vector3 targetFlyPos;
	private float eta;
	private GoalCol col;
	private GoalRow row;
    private GoalCol shootCol;
    private GoalRow shootRow;
    private PlayerMover mover;
	private bool shouldCatchOrBounce;

    private float animTimeLen;
    private float animTouchFloorTimeLen;
	private float animAccumTime;
    private CatchRes catchType;
	
	private float timeToReact;
	private GoalKeeperReactionFinished onReactionFinished;
    private Transform neckTransform;

	public PA_GoalKeeperReactionHumanOnPenalty(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.GoalKeeperManualReaction;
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

	public void SetStartParams(GoalCol gkCol, GoalRow gkRow, GoalCol shootCol, GoalRow shootRow, float eta, bool shouldCatchOrBounce, GoalKeeperReactionFinished cb)
	{
		Reset();

        state = State.None;

		this.col = gkCol;
		this.row = gkRow;
        this.shootCol = shootCol;
        this.shootRow = shootRow;
		this.eta = eta;
		this.shouldCatchOrBounce = shouldCatchOrBounce;
		this.onReactionFinished = cb;

		this.neckTransform = player.GetAttachProxyBone();
    }

	protected override void OnStart()
	{
		base.OnStart();

		accumTime = 0f;
		animAccumTime = 0;

		mover = player.GetMover();

		playerAnimator.Play("GK Idle Guard");
		
		// A save becomes a catch. A shot wide or over the top is a miss whichever way the keeper
		// went, and everything else is a goal.
		if (shouldCatchOrBounce)
		{
			catchType = CatchRes.Catch;
		}
		else if (shootCol == GoalCol.FarLeft || shootCol == GoalCol.FarRight || shootRow == GoalRow.OverTop)
        {
			catchType = CatchRes.Miss;
		}
		else 
		{
			catchType = CatchRes.Goal;
		}

		// Lead time depends on the keeper's chosen cell, not the shot's: 0.2 s before arrival for
		// a low or mid middle dive and 0.4 s otherwise. An eta of 0.5 for a side dive gives 0.1 s.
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

                SetAnimatorFlags();
			}
			break;
		case State.FlyingToCatch:
			accumTime += deltaTime;
			BallInfo ballInfo = MonoBehaviorSingleton<Ball>.Instance.GetBallInfo();
			// Contact is judged by distance only: the ball must be within 1.5 units in XZ of the
			// neck bone.
			if (ballInfo.Position.DistanceXZ(neckTransform.position) < 1.5f)
			{
				if (catchType == CatchRes.Catch)
				{
                    MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnGoalKeeperBallCatched(player.GetTeam().GetTeamSide(), MonoBehaviorSingleton<MatchManager>.Instance.IsCurrentStatePenalty()));

					MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player);
				}
				else
				{
					Vector3 velocity = new Vector3(ballInfo.velocity.x * -0.5f - 2f + 4f * RandomTable.GetRandom(), ballInfo.velocity.y * -0.5f - 0.1f + 0.2f * RandomTable.GetRandom(), ballInfo.velocity.z * -0.5f);
					MonoBehaviorSingleton<Ball>.Instance.BounceWithVelocity(player, velocity);
				}

				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_BALL_CATCH);

                state = State.FlyingComplete;
			}
            // Past the 0.625 s floor-touch time the drift stops and the state moves on, even
            // without contact. float.MinValue keeps the check from firing twice.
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

                // Both catch and miss count as a failed penalty and are dispatched for the
                // shooting side once the animation time has passed.
                if(catchType != CatchRes.Goal)
                {
                    Debug.LogFormat($"Penalty Miss GK Reaction Penalty");
                    MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnPenaltyMiss(player.GetOpposingTeamSide()));
                }
            }

            break;
		}
	}

	protected override void OnCancel()
	{
		mover.StopMove();
		AnimatorHelper.ResetParameters(playerAnimator);
		playerAnimator.Play("GK Idle Not Guard");
    }

	public override void OnFinish()
	{
		mover.StopMove();
		playerAnimator.SetBool("catch", catchType == CatchRes.Catch);

		if (onReactionFinished != null)
		{
			onReactionFinished(catchType);
		}
    }

    /// <summary>
    /// Uses the same mapping as the AI reaction, driven by the keeper's chosen cell. In the middle
    /// column Top and OverTop share the high clip, and right-side columns send any row other than
    /// Top and Middle to the bottom clip.
    /// </summary>
    private void SetAnimatorFlags()
    {
        playerAnimator.SetBool("catch", catchType == CatchRes.Catch);

        animTouchFloorTimeLen = 0.625f;

        int leftRight, height;
        bool mirror;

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
            if (row == GoalRow.Top || row == GoalRow.OverTop)
            {
                animTimeLen = 100f / 60f;
                height = 2;
            }
            else if (row == GoalRow.Middle)
            {
                animTimeLen = 1.0f / (60f / 62.5f);
                height = 1;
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
            // FarLeft for a side other than Player1 gives mirror sign 1 times team sign -1, so the
            // keeper drifts along negative x.
            sideWalkSpeed = (mirror ? 1f : -1f) * (player.GetTeamSide() == TeamSide.Player1 ? 1f : -1f);
        }

        Vector3 sideWalkTarget = new Vector3(sideWalkSpeed, 0f, 0f);

        // The target is 100 units away, so the drift lasts until StopMove at the floor-touch time,
        // a cancel or OnFinish.
        mover.StartMoveNoEvade(player.Position + sideWalkTarget * 100, 5f, false, false, false, true);
    }
}
