/*
 * Runs a throw-in in two phases. OnStart sets the animator to the wind-up pose, after which
 * nothing happens until ThrowTo supplies a receiver. That starts the throw animation, and after
 * 0.2 seconds the ball is passed. After another 0.2 seconds the caller's callback runs, the
 * shooter is cleared and the action finishes.
 */
using UnityEngine;

public class PA_ThrowIn : PlayerAction
{
    enum State
    {
        None,
        WaitForThrow,
        Throw,
        AfterThrow
    }


    State state;
    float accumTime;
    PlayerLogic targetPlayer;

    public PA_ThrowIn(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.Defeat;
        // State is initialised here, not in OnStart.
        state = State.WaitForThrow;
        isCancellable = false;
    }

    public override string GetName()
    {
        return "PA_ThrowIn";
    }

    public override string GetDebugName()
    {
        return "PA_ThrowIn";
    }

    public void SetStartParams(PlayerActionFinished onActionFinishedCb)
    {
        this.onActionFinishedCb = onActionFinishedCb;
    }

    protected override void OnStart()
    {
        base.OnStart();

        accumTime = 0f;
        playerAnimator.SetInteger("throwin", 1);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        switch (state)
        {
            
            case State.Throw:
                accumTime += Time.deltaTime;
                if (accumTime > 0.2f)
                {
                    // Normalising and then multiplying by the magnitude rebuilds the same vector,
                    // so the velocity is 1.5 times the offset. For example, a receiver 10 units
                    // away gives a speed of 15.
                    Vector3 directionWhereBallWillGo = targetPlayer.Position - player.Position;
                    float distance = directionWhereBallWillGo.magnitude;
                    MonoBehaviorSingleton<Ball>.Instance.PassWithVelocity(player, directionWhereBallWillGo.normalized * distance * 1.5f, true);
                    accumTime = 0f;
                    state = State.AfterThrow;
                }
                break;
            case State.AfterThrow:
                accumTime += Time.deltaTime;
                if (accumTime > 0.2f)
                {
                    // The caller's callback runs before the shooter is cleared and the action
                    // finishes.
                    if (onActionFinishedCb != null)
                        onActionFinishedCb();
                    MonoBehaviorSingleton<Ball>.Instance.ClearShooter();
                    state = State.None;
                    SetActionFinished();
                }
                break;
        }
    }

    /// <summary>
    /// Must be called after Start to move past the wait; it also restarts the 0.2 second timer.
    /// </summary>
    public void ThrowTo(PlayerLogic targetPlayer)
    {
        this.targetPlayer = targetPlayer;
        state = State.Throw;
        playerAnimator.SetInteger("throwin", 2);
        accumTime = 0f;
    }

    
}
