/*
 * Makes a goalkeeper catch a nearby ball. OnStart checks that the ball is within 1.1 times
 * DistanceToCatch; if not, it logs and finishes at once, otherwise it stops the keeper and
 * triggers a centred catching jump. After 0.2 s an opposing ball carrier is knocked over with a
 * stumble, and after another 0.2 s the keeper gets the ball and the action finishes.
 */
using UnityEngine;

public class PA_GoalKeeperCatchBall : PlayerAction
{
    /// <summary>
    /// Static and writable, so a change applies to every keeper and to any other code that reads
    /// it.
    /// </summary>
    public static float DistanceToCatch = 1f;
    
    private enum State {None, CatchingBall, Catch}
    private State state;
    
    private float accumTime;
    
    public PA_GoalKeeperCatchBall(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.GoalKeeperCatchBall;
        isCancellable = false;
     }

    public override string GetName()
    {
        return "PA_GoalKeeperCatchBall";
    }

    public override string GetDebugName()
    {
        return "PA_GoalKeeperCatchBall";
    }

    public void SetStartParams()
    {

    }
    
    protected override void OnStart()
    {
        base.OnStart();

        var dist = Vector3.Distance(player.Position, Ball.Instance.Position);
        // A 10% margin over DistanceToCatch: with the value 1, anything closer than 1.1 units can
        // be caught.
        if (dist < DistanceToCatch * 1.1f)
        {
            player.GetMover().StopMove();
            playerAnimator.SetBool(PlayerAnimatorParameters.IsGoalKeeper, true);
            playerAnimator.SetInteger(PlayerAnimatorParameters.LeftRight, (int)GoalKeeperLeftRightAnimCases.Center);
            playerAnimator.SetInteger(PlayerAnimatorParameters.Height, (int)GoalKeeperHeightAnimCases.Center);
            playerAnimator.SetBool(PlayerAnimatorParameters.Catch, true);
            playerAnimator.SetTrigger(PlayerAnimatorParameters.Jump);

            accumTime = 0;
            state = State.CatchingBall;
        }
        else
        {
            Debug.LogFormat("Cannot get the ball because is too far. distance: {0}", dist);
            SetActionFinished();
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (state)
        {
            case State.CatchingBall:
                accumTime += Time.deltaTime;
                if (accumTime >= 0.2f)
                {
                    var playerOwner = Ball.Instance.GetBallPlayerOwner();
                    // Only an owner from the other team is knocked down; a teammate holding the
                    // ball stays on their feet.
                    if (playerOwner != null && playerOwner.GetTeam().GetOpposingTeam() == player.GetTeam())
                    {
                        var angle = Vector3.Angle(player.transform.forward, playerOwner.transform.forward);
                        playerOwner.StartAction_FallDown(angle, FallDownType.Stumble, true);
                    }
                    
                    accumTime = 0;
                    state = State.Catch;
                }
                break;
            
            case State.Catch:
                accumTime += Time.deltaTime;
                if (accumTime >= 0.2f)
                {
                    // The ball reaches the keeper 0.4 s after the start in total, whether or not
                    // anyone was knocked down.
                    Ball.Instance.SetPlayerOwner(player, true);
                    state = State.None;
                    SetActionFinished();
                }
                break;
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
        
    }
    
}
