/*
 * Plays a defeat reaction, optionally after a delay. SetStartParams sets whether a goalkeeper
 * stays in place and how long to wait first, and OnStart either starts waiting or begins at once.
 * Outfield players, and goalkeepers when staticAnim is false, walk at speed 1 to a point from
 * DefeatPointManager with variation 0; a static goalkeeper plays variation 1 where it stands.
 * After arriving the pose is held for 10 s, and both finish and cancel stop any movement and
 * trigger FinishAnim.
 */
using UnityEngine;

public class PA_Defeat : PlayerAction
{
    private enum State {None, WaitForDefeat, RunningToDefeatPoint, DefeatPointReached}
    private PlayerMover mover;
    private State state;
    private Vector3 defeatPoint;
    private float accumTime;
    private bool staticAnim;
    private float waitTime;

    public PA_Defeat(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.Defeat;
        isCancellable = true;
     }

    public override string GetName()
    {
        return "PA_Defeat";
    }

    public override string GetDebugName()
    {
        return "PA_Defeat";
    }

    public void SetStartParams(bool staticAnim = false, float waitTime = 0)
    {
        this.staticAnim = staticAnim;
        this.waitTime = waitTime;
    }
    
    protected override void OnStart()
    {
        base.OnStart();
        // A zero or negative wait starts the animation within this same call.
        if (waitTime > 0f)
        {
            accumTime = 0;
            state = State.WaitForDefeat;
        }
        else
        {
            StartDefeatAnim();
        }
    }

    private void StartDefeatAnim()
    {
        accumTime = 0;
        // Only a goalkeeper with staticAnim set stays in place; everyone else runs to the defeat
        // point.
        if (!staticAnim || !player.IsGoalKeeper())
        {
            defeatPoint = DefeatPointManager.Instance.GetDefeatPoint();
            mover = player.GetMover();
            // Speed 1 is passed directly rather than read from the player's properties.
            mover.StartMoveEvade(defeatPoint, 1);

            const int var = 0;
            playerAnimator.SetInteger(PlayerAnimatorParameters.Variation, var);
            playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, false);
            playerAnimator.SetTrigger(PlayerAnimatorParameters.Defeat);

            state = State.RunningToDefeatPoint;
        }
        else
        {
            const int var = 1;
            playerAnimator.SetInteger(PlayerAnimatorParameters.Variation, var);
            playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, false);
            playerAnimator.SetTrigger(PlayerAnimatorParameters.Defeat);

            state = State.DefeatPointReached;
        }

        var playerLookAt = player.GetComponentInChildren<PlayerLookAt>();
        // In both branches the head stops tracking the ball.
        playerLookAt.LookAtBall(false);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        
        switch (state)
        {
            case State.WaitForDefeat:
                accumTime += Time.deltaTime;
                // For example, a waitTime of 1.5 leaves the player idle until 1.5 s of frames have
                // added up.
                if (accumTime > waitTime)
                {
                    StartDefeatAnim();
                }
                break;
            
            case State.RunningToDefeatPoint:
                if (mover.IsFinished())
                {
                    playerAnimator.SetBool(PlayerAnimatorParameters.Move, false);
                    playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, true);
                    accumTime = 0f;
                    state = State.DefeatPointReached;
                }
                break;
            case State.DefeatPointReached:
                accumTime += Time.deltaTime;
                // The 10 s hold is counted from arrival, because accumTime is reset when the point
                // is reached.
                if (accumTime > 10f)
                {
                    state = State.None;
                    SetActionFinished();
                }
                break;
            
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
        playerAnimator.SetBool(PlayerAnimatorParameters.Move, false);
        playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, true);
        playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
        // mover stays null until StartDefeatAnim takes the running branch.
        if (mover != null)
        {
            mover.StopMove();
        }
    }
}
