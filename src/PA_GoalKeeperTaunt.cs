/*
 * Plays one of three goalkeeper taunt animations at random and ends the action after a fixed time.
 * OnStart sets the animator parameters and starts a timer, which OnUpdate advances until it passes
 * 2 seconds.
 */
using System;
using UnityEngine;
using Cinemachine;
using Object = UnityEngine.Object;

public class PA_GoalKeeperTaunt : PlayerAction
{
	public const string Id = "GoalKeeperTaunt";

	private enum State
    {
		None,
        Taunting
    }
	
    private State state;
	private float accumTime;

	public PA_GoalKeeperTaunt(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.GoalKeeperTaunt;
		isCancellable = true;
	}

	public override string GetName()
	{
		return Id;
	}

	public void SetStartParams(Vector3 targetPos, float forceNormalized, float magnusSpeedNormalized)
	{
		Reset();

        // The parameters are not stored; the taunt depends only on the random draw in OnStart.
        state = State.None;
    }

	protected override void OnStart()
	{
		base.OnStart();
		playerAnimator.SetTrigger("finishAnim");
		playerAnimator.SetBool("isGoalKeeper", true);

        float random = RandomTable.GetRandom();
		// A single draw picks the variation: below 0.33 gives 0, below 0.66 gives 1, and anything
		// higher gives 2.
		if(random < 0.33f)
		{
			playerAnimator.SetInteger("variation", 0);
		}else if(random < 0.66f)
		{
			playerAnimator.SetInteger("variation", 1);
		}
		else
		{
			playerAnimator.SetInteger("variation", 2);
		}

		playerAnimator.SetTrigger("taunt");

		state = State.Taunting;
		accumTime = 0;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		switch (state)
		{
			case State.Taunting:
				{
					accumTime += Time.deltaTime;

					// Strictly more than 2 s must pass, measured from the accumTime reset at the
					// end of OnStart.
					if (accumTime > 2f)
					{
						state = State.None;
						SetActionFinished();
					}
					break;
				}

			case State.None:
				break;
		}
	}
}
