/*
 * Performs a timed dribble in the player's facing direction. OnStart picks the animation from the
 * variation set through SetStartParams, pushes the player toward a point 10 units ahead at
 * ball-carrying speed and switches to a close-up camera. Once the variation's animation length has
 * passed, the action finishes and hands over straight away to a run in the same direction; finish
 * and cancel restore the normal camera.
 */
using UnityEngine;

public class PA_Dribble : PlayerAction
{
    private enum State {None, Dribbling, End}

    private State state;
    private float accumTime;
    private float animLen;
    private PlayerMover mover;
    private DribbleType dribbleVariation;

    public PA_Dribble(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.Dribble;
        state = State.None;
        isCancellable = false;
    }

    public override string GetName()
    {
        return "Dribble";
    }

    public override string GetDebugName()
    {
        return "Dribble";
    }

    public void SetStartParams(DribbleType dribbleVariation = DribbleType.JumpDribble)
    {
        this.dribbleVariation = dribbleVariation;
    }
    
    protected override void OnStart()
    {
        base.OnStart();
        accumTime = 0;
        playerAnimator.SetBool(PlayerAnimatorParameters.Move, true);
        // The enum value goes straight to the animator as the variation index, so DribbleType
        // values must match the animator's variation numbers.
        playerAnimator.SetInteger(PlayerAnimatorParameters.Variation, (int)dribbleVariation);
        playerAnimator.SetTrigger(PlayerAnimatorParameters.Dribble);
        
        animLen = DribbleInfo.GetAnimLen(dribbleVariation);
        mover = player.GetMover();
        // The point 10 units ahead only sets the direction; the dribble ends on time, not on
        // arrival.
        mover.StartMoveNoEvade(player.Position + player.transform.forward * 10, playerProps.GetSpeedWithBall(), false);

        GameCamera.Instance.SwitchToCloseUp(player);
        player.UI.ShowStaminaFor(1);

        state = State.Dribbling;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        
        switch (state)
        {
            case State.Dribbling:
                
                accumTime += Time.deltaTime;
                if (accumTime > animLen)
                {
                    state = State.End;
                    SetActionFinished();                    
                    player.StartAction_RunToDir(player.transform.forward);
                }
                break;
        }
    }

    public override void OnFinish()
    {
        GameCamera.Instance.SwitchToNormal(false, 1);
    }

    protected override void OnCancel()
    {
        GameCamera.Instance.SwitchToNormal(false, 1);
    }
}
