/*
 * Keeps the animator's exhausted flag on for a set number of seconds. SetStartParams supplies the
 * duration, OnUpdate counts it up, and both finish and cancel clear the flag. With a duration of
 * zero or less the action finishes on its first update.
 */
using UnityEngine;

public class PA_Exhausted : PlayerAction
{
	public const string Id = "Exhausted";
	
	private float accumTime;
	private float maxTime;

	public PA_Exhausted(PlayerLogic player) : base(player)
	{
		actionType = PlayerActionType.Exhausted;
		isCancellable = false;
	}

	public override string GetName()
	{
		return Id;
	}

	public void SetStartParams(float time)
	{
		maxTime = time;
	}
	
	protected override void OnStart()
	{
		base.OnStart();
		accumTime = 0;

        playerAnimator.SetBool("exhausted", true);

    }

	protected override void OnUpdate()
	{
		base.OnUpdate();

		accumTime += Time.deltaTime;
		if (accumTime > maxTime)
		{
			SetActionFinished();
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
        playerAnimator.SetBool("exhausted", false);
    }
}
