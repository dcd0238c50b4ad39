/*
 * Performs a penalty kick that waits for an external event. SetStartParams computes the shot
 * velocity up front. OnStart plays the penalty animation, faces the shot direction, walks the
 * kicker toward the ball and subscribes to "EvnKickNow". When that event fires, OnKickNow passes
 * the stored shot to MatchManager, and the next update finishes the action. The listener is
 * removed on both finish and cancel.
 */
using UnityEngine;

public class PA_PenaltyKick : PlayerAction
{
    public const string Id = "PenaltyKick";
    enum State { None, WaitForKick, Kick }

    State state;
    Vector3 velocity;
    float   forceNorm;
    float magnusSpeedNormalized;
    BallPredictInfo predictInfo;
    PlayerMover mover;

    public PA_PenaltyKick(PlayerLogic player)
        : base(player)
    {
        this.actionType = PlayerActionType.PenaltyKick;
        this.isCancellable = false;
    }

    public override string GetName()
    {
        return Id;
    }

    public void SetStartParams(Vector3 targetPos, float forceNorm, float magnusSpeedNormalized)
    {
        this.Reset();
        this.magnusSpeedNormalized = magnusSpeedNormalized;
        this.forceNorm = forceNorm;

        // Shots above 0.7 force get a random target offset: x moves by -1 to 1, and y rises by 0
        // to 5.
        if (forceNorm > 0.7f)
        {
            targetPos = new Vector3(targetPos.x + RandomTable.GetRandom(-1f, 1f), targetPos.y + RandomTable.GetRandom(0f, 5f), targetPos.z);
        }

        if (BallPredict.PredictShootVelocity(MonoBehaviorSingleton<Ball>.Instance.Position, targetPos, playerProps.GetShootForce(forceNorm), magnusSpeedNormalized, 5f, out predictInfo))
        {
            velocity = predictInfo.velocity;
        }
        else
        {
            Debug.Log("prediction failed");
            // If prediction fails, the velocity is a straight aim from the kicker to the target,
            // scaled by the shoot force at 0.1.
            velocity = (targetPos - player.Position) * playerProps.GetShootForce(0.1f);
        }

        this.state = State.None;
    }

    protected override void OnStart()
    {
        base.OnStart();

        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnKickNow", OnKickNow, "PA_KickToGoal");

        this.mover = player.GetMover(); 

        playerAnimator.SetInteger("variation", 1);
        playerAnimator.SetTrigger("penaltyKick");

        player.FaceAt(player.transform.position + velocity);

        Vector3 dir = (MonoBehaviorSingleton<Ball>.Instance.Position - player.Position).normalized;
        // The kicker moves 75% of the way toward the ball at speed 5. A ball 4 units away gives a
        // 3-unit walk.
        float dist = Vector3.Distance(player.Position, MonoBehaviorSingleton<Ball>.Instance.Position) * 0.75f;
        mover.StartMoveNoEvade(player.Position + dir * dist, 5f, false, false, true, true, null);

        this.state = State.WaitForKick;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (state)
        {
            // The Kick state is set by OnKickNow, so the action ends on the first update after the
            // event.
            case State.Kick:
            {
                this.state = State.None;
                this.SetActionFinished();
                break;
            }
        }
    }

    public override void OnFinish()
    {
        ExitAction();
    }

    protected override void OnCancel()
    {
        ExitAction();
    }

    private void ExitAction()
    {
        // The arguments match the AddListener call in OnStart, including the "PA_KickToGoal" tag,
        // so the same subscription is removed.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnKickNow", OnKickNow, "PA_KickToGoal");
    }

    public void OnKickNow(object sender, GameEvent e)
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_BALL_KICK);
        MonoBehaviorSingleton<MatchManager>.Instance.SetShootToGoal(player, velocity, predictInfo.endPosition, predictInfo.time, forceNorm, magnusSpeedNormalized);

        player.StopMove();
        state = State.Kick;
    }
}
