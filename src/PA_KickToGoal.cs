/*
 * Shoots the ball at the goal, with the moment of the kick set by an animation event.
 * SetStartParams computes the shot velocity from the target, force and spin before the action
 * starts. OnStart subscribes to EvnKickNow and plays a kick, or a penalty run-up toward the ball
 * when the player does not hold it. OnKickNow hands the velocity and prediction to the match
 * manager and releases the ball; OnUpdate then lets one second pass before finishing. ExitAction
 * removes the listener on both finish and cancel.
 */
using System;
using UnityEngine;
using Cinemachine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PA_KickToGoal : PlayerAction
{
	public const string Id = "PlayerKickToGoal";

	private enum State
	{
		None,
		WaitForKick,
		Kick,
	}

	private State state;
	private float accumTime;
	private Vector3 velocity;
	private float forceNorm;
	private float magnusSpeedNormalized;
	private BallPredictInfo predictInfo;
	private SpecialAction specialAction;
	private KickType kickType;
	private PlayerMover mover;

	public PA_KickToGoal(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.KickToGoal;
		isCancellable = false;
	}

	public override string GetName()
	{
		return Id;
	}

	public void SetStartParams(Vector3 targetPos, float forceNorm, float magnusSpeedNormalized, SpecialAction specialAction = null)
	{
		Reset();

		this.magnusSpeedNormalized = magnusSpeedNormalized;
		this.forceNorm = forceNorm;
		this.specialAction = specialAction;

		// Above 0.7 force the aim is scattered by RandomTable draws in -1..1 sideways and 0..5
		// upward, leaving z as it is.
		if (forceNorm > 0.7f)
		{
			targetPos = new Vector3(targetPos.x + RandomTable.GetRandom (-1f, 1f),
			                        targetPos.y + RandomTable.GetRandom (0f, 5f),
			                        targetPos.z);
        }

        Debug.LogFormat("Shoot Force: {0} Force Norm: {1}", player.GetProps().GetShootForce(forceNorm), forceNorm);

		float shootForce = player.GetProps().GetShootForce(forceNorm);
		// BallPredict solves for a velocity that reaches the target with the given force and spin.
		// When it reports failure, the fallback scales the straight offset to the target by the
		// shoot force at 0.1.
		if(BallPredict.PredictShootVelocity(MonoBehaviorSingleton<Ball>.Instance.Position, targetPos, shootForce, magnusSpeedNormalized, 5f, out predictInfo))
		{
			velocity = predictInfo.velocity;
		}
		else
		{
			velocity = (targetPos - MonoBehaviorSingleton<Ball>.Instance.Position) * playerProps.GetShootForce(0.1f);
		}

		velocity = new Vector3(velocity.x, velocity.y, velocity.z);

        // The kick type is cast to int and used as the animator variation in OnStart.
        kickType = KickType.Kick3;
        state = State.None;
	}

	protected override void OnStart()
	{
		base.OnStart();

		// Must be undone by ExitAction on every exit, or the handler would keep receiving kick
		// events after the action ends.
		MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnKickNow", OnKickNow, "PA_KickToGoal");

		mover = player.GetMover();

		if (MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner() == player)
		{
			playerAnimator.SetInteger("variation", (int)kickType);
			playerAnimator.SetTrigger("kick");
		}
		else // penalty kick
		{
			playerAnimator.SetInteger("variation", (int)kickType);
			playerAnimator.SetTrigger("penaltyKick");

			// Run to ball and then perform penalty
			Vector3 dir = (MonoBehaviorSingleton<Ball>.Instance.Position - player.Position).normalized;
			// The run-up covers 75% of the distance to the ball; for example, a 4-unit gap gives a
			// 3-unit move.
			float dist = Vector3.Distance(player.Position, MonoBehaviorSingleton<Ball>.Instance.Position) * .75f;
			mover.StartMoveNoEvade(player.Position + dir * dist, 5f, false, false, true, true);
		}

		state = State.WaitForKick;
		accumTime = 0;

		// Turns the player along the shot velocity, so the body lines up with the ball's flight.
		player.FaceAt(player.transform.position + velocity);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		// WaitForKick has no case here; leaving it depends only on OnKickNow.
		switch (state)
		{
			case State.Kick:
				accumTime += Time.deltaTime;
				if (accumTime > 1f)
				{
					state = State.None;
					SetActionFinished();
				}
				break;
			case State.None:
				break;
		}
	}

	public override void OnFinish()
	{
		ExitAction();
	}

	protected override void OnCancel()
	{
		Debug.Log("PA_KickToGoal. Animation controlled reseted");
		AnimatorHelper.ResetParameters(playerAnimator);
			
		ExitAction();
	}

	private void ExitAction()
	{
		MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnKickNow", OnKickNow, "PA_KickToGoal");
	}

	private void OnKickNow(object sender, GameEvent e)
	{
		// The kick only happens if this player still owns the ball when the animation event
		// arrives; otherwise the listener is dropped and the action finishes.
		if (MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner() == player)
		{
			mover.StopMove();

			MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_BALL_KICK);

			// The prediction's end position and flight time go along with the velocity, so the
			// match manager receives the solved shot.
			MonoBehaviorSingleton<MatchManager>.Instance.SetShootToGoal(player, velocity, predictInfo.endPosition, predictInfo.time, forceNorm, magnusSpeedNormalized, specialAction);
			MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(null, true);

			// Restarts the timer, so the one-second wait in OnUpdate counts from the kick.
			accumTime = 0;
			state = State.Kick;
		}
		else
		{
			Debug.LogWarningFormat("I don't have the ball anymore");
			ExitAction();
			state = State.None;
			SetActionFinished();
		}
    }
}
