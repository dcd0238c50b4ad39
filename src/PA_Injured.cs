/*
 * Puts a player into an injury state: the move is stopped, the injury animation is triggered, the
 * ball is released and the camera switches to an injury view. The camera returns to normal when
 * the action is cancelled or finished. OnUpdate only advances a timer.
 */
using System;
using UnityEngine;
using Cinemachine;
using Object = UnityEngine.Object;

public class PA_Injured : PlayerAction
{
	public const string Id = "Injured";

	private PlayerMover mover;
	private float accumTime;

	public PA_Injured(PlayerLogic player) : base(player)
	{
		isCancellable = false;

		// The mover is cached at construction, so OnStart can use it straight away.
		this.mover = player.GetMover();
	}

	public override string GetName()
	{
		return Id;
	}

	public void SetStartParams(float angleDegDif, bool hardTackle = false)
	{
	}

	protected override void OnStart()
	{
		mover.StopMove();
		playerAnimator.SetTrigger("injury");

		// Releases the ball from whoever owns it, so an injured carrier loses possession.
		MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(null, true);

		accumTime = 0;

		MonoBehaviorSingleton<GameCamera>.Instance.SwitchToInjure(player, false);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		accumTime += Time.deltaTime;
		if (accumTime > 3f)
		{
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
        MonoBehaviorSingleton<GameCamera>.Instance.SwitchToNormal(false);
	}
}
