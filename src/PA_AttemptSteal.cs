/*
 * A player action that tries to take the ball from a nearby opponent, or pick up a loose ball, run
 * as a small per-frame state machine. OnStart records the ball's owner as the target only when the
 * ball is held and lies within reach. OnUpdate fires the steal animation, waits just over 0.1 s
 * and then calls CheckCanGetBall once. A success holds the pose for StealAnimLen, a failure holds
 * for the player's recover time, and both then end the action. A successful steal knocks the
 * victim down, moves the ball and switches to a close-up camera, which OnFinish and OnCancel
 * switch back.
 */
using System;
using UnityEngine;

public class PA_AttemptSteal : PlayerAction
{
    private enum State {Start, Wait, CheckSteal, End, WithFinishAnim, StoppedForAWhile}
    /// <summary>
    /// Seconds spent in WithFinishAnim after a successful steal before the action finishes.
    /// </summary>
    private const float StealAnimLen = 0.2f;
    /// <summary>
    /// Distance in world units, checked both in OnStart and in CheckCanGetBall; the comparison is
    /// strict, so a ball exactly 2.0 away is out of reach.
    /// </summary>
    public const float MinDistanceToBallForStealing = 2.0f;

    private State state;
    private float accumTime;

    private PlayerLogic targetPlayer;

    /// <summary>
    /// Wall-clock time of the last steal roll; MinValue lets the first roll pass the one-second
    /// cooldown in CheckCanGetBall.
    /// </summary>
    private DateTime lastTimeSteal = DateTime.MinValue;
    /// <summary>
    /// Result of the latest roll, read right after it is set.
    /// </summary>
    private bool willStealTheBall;
    
    public PA_AttemptSteal(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.AttemptSteal;
        state = State.Start;
        isCancellable = false;
    }

    public override string GetName()
    {
        return "AttemptSteal";
    }

    public override string GetDebugName()
    {
        return "AttemptSteal";
    }
    
    protected override void OnStart()
    {
        base.OnStart();
        accumTime = 0;
        state = State.Start;
        player.StopMove();

        // Only a held ball gets a target; a loose ball is handled later in CheckCanGetBall without
        // one.
        if (!Ball.Instance.IsLoose())
        {
            var dist = Vector3.Distance(Ball.Instance.Position, player.Position);
            if (dist < MinDistanceToBallForStealing)
            {
                targetPlayer = Ball.Instance.GetBallPlayerOwner();
            }
        }
    }
	
    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (state)
        {
            case State.Start:
                playerAnimator.SetTrigger(PlayerAnimatorParameters.Steal);
                accumTime = 0;        
                state = State.Wait;
                break;

            case State.Wait:
                accumTime += Time.deltaTime;
                // The steal is judged once, after just over 0.1 s of the animation has played.
                if (accumTime > 0.1f)
                {
                    accumTime = 0;
                    state = State.CheckSteal;
                }
                break;

            case State.CheckSteal:
                player.StopMove();
                // CheckCanGetBall runs exactly once per attempt, and both branches lead to a timed
                // exit.
                if (CheckCanGetBall())
                {
                    player.FaceAtBall();
                
                    state = State.WithFinishAnim;
                
                }
                else
                {
                    state = State.StoppedForAWhile;
                }
                break;

            case State.WithFinishAnim:
                accumTime += Time.deltaTime;
                player.FaceAtBall();
                if (accumTime > StealAnimLen)
                {
                    state = State.End;
                    SetActionFinished();
                }
                break;
            case State.StoppedForAWhile:
                accumTime += Time.deltaTime;
                player.FaceAtBall();
                // A failed attempt keeps the player stopped for the recover time taken from the
                // player's properties.
                if (accumTime > playerProps.GetAttemptStealRecoverTime())
                {
                    state = State.End;
                    SetActionFinished();
                }
                break;
        }        
    }

    /// <summary>
    /// Returns true when the player ends up with the ball. Distance is measured again because the
    /// ball may have moved since OnStart. A loose ball in range is taken outright; a held ball
    /// needs a target, a passed cooldown and a successful roll.
    /// </summary>
    private bool CheckCanGetBall()
    {
        var dist = Vector3.Distance(Ball.Instance.Position, player.Position);
        if (dist < MinDistanceToBallForStealing)
        {
            if (Ball.Instance.IsLoose())
            {
                Ball.Instance.SetPlayerOwner(player, true);
                return true;
            }
            if (targetPlayer != null)
            {
                var diff = DateTime.Now - lastTimeSteal;
                
                // Cooldown: real seconds since the last roll, scaled by Time.timeScale, must
                // exceed 1. Example: 0.8 s at timeScale 2 gives 1.6, so the roll goes ahead; at
                // timeScale 0.5 it needs more than 2 s of real time.
                if (diff.TotalSeconds * Time.timeScale > 1)
                {
                    lastTimeSteal = DateTime.Now;
                    // In the defense tutorial the controlled player always wins the roll; everyone
                    // else goes through MatchActionSolver.
                    if (player.IsTheControlledPlayer() && TutorialManager.Instance.GetTutorialType() == TutorialType.DEFENSE)
                    {
                        willStealTheBall = true;
                    }
                    else
                    {
                        willStealTheBall = MatchActionSolver.CanStealBall(player, targetPlayer);
                    }
                                  
                    if (!willStealTheBall)
                    {

                        // On a failed steal the carrier's team is credited, and a carrier who is
                        // idle or doing basic actions answers with a random evasive dribble.
                        targetPlayer.GetTeam().GetTeamActionManager().AddPointsPerStealBall();
                        if (targetPlayer.IsIdleOrPerformingBasicActions())
                        {
                            var pos = UnityEngine.Random.Range(0f, 1f);
                            DribbleType dribbleType; 
                            // Roughly even three-way split: below 0.33 gives RollJump, below 0.66
                            // gives ManySteps, otherwise JumpDribble; for example 0.5 picks
                            // ManySteps.
                            if (pos < 0.33f)
                            {
                                dribbleType = DribbleType.RollJump;
                            }
                            else if (pos < 0.66f)
                            {
                                dribbleType = DribbleType.ManySteps;
                            }
                            else
                            {
                                dribbleType = DribbleType.JumpDribble;
                            }
                            targetPlayer.StartAction_Dribble(dribbleType, true);
                        }
                    }
                    else
                    {
                        StealBallToPlayer(player, targetPlayer);

                        GameCamera.Instance.SwitchToCloseUp(player);

                        return true;
                    }
                }
                else
                {
                    Debug.LogFormat("Cooldown: {0}", diff.TotalSeconds*Time.timeScale > 1);
                }
            
            } 
        }
        return false;
    }

    /// <summary>
    /// Knocks the victim down with a stumble, gives the ball to playerSrc and credits the stealer's
    /// team. Vector3.Angle returns 0 to 180, so in PA_FallDown two players facing the same way
    /// (under 45) count as a hit from behind, and over 135 as one from the front.
    /// </summary>
    private void StealBallToPlayer(PlayerLogic playerSrc, PlayerLogic playerTarget)
    {
        var angle =  Vector3.Angle(playerSrc.transform.forward, playerTarget.transform.forward);

        playerTarget.StartAction_FallDown(angle, FallDownType.Stumble, true);
        
        Debug.LogFormat("Steal from player. new owner will be: {0}", playerSrc);        
        Ball.Instance.SetPlayerOwner(playerSrc, true);

        playerSrc.GetTeam().GetTeamActionManager().AddPointsPerStealBall();
        
    }

    public override void OnFinish()
    {
        // Restores the normal camera after any close-up that a successful steal switched on.
        GameCamera.Instance.SwitchToNormal(false, 1);
    }

    protected override void OnCancel()
    {
        GameCamera.Instance.SwitchToNormal(false, 1);
    }
}
