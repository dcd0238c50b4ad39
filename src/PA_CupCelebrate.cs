/*
 * Plays a cup celebration animation with no movement or timing of its own. The trigger fires on
 * start, and the action never calls SetActionFinished, so it runs until other code finishes or
 * cancels it; both paths then trigger FinishAnim.
 */
using UnityEngine;

public class PA_CupCelebrate : PlayerAction
{
    private PlayerMover mover;

    public PA_CupCelebrate(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.Celebrate;        
        isCancellable = true;

     }

    public override string GetName()
    {
        return "PA_CupCelebrate";
    }

    public override string GetDebugName()
    {
        return "PA_CupCelebrate";
    }

    public void SetStartParams()
    {

    }
    
    protected override void OnStart()
    {
        base.OnStart();
        playerAnimator.SetTrigger(PlayerAnimatorParameters.CupCelebrate);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnCancel()
    {
        playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
    }

    public override void OnFinish()
    {
        playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
    }
}
