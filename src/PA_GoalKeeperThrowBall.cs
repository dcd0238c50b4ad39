/*
 * Makes the goalkeeper throw the ball to a teammate after a short wind-up. SetStartParams fixes
 * the receiver, falling back to the teammate closest to the keeper, and turns the keeper toward
 * them. OnStart stops movement and triggers the throw animation. OnUpdate releases the ball 0.8 s
 * later with a velocity aimed at the receiver, then waits 0.2 s, clears the ball's shooter and
 * finishes.
 */
using System;
using UnityEngine;
using Cinemachine;
using Object = UnityEngine.Object;

public class PA_GoalKeeperThrowBall : PlayerAction
{
    private enum State
    {
        None, 
        ThrowBall,
        AfterThrow
    }

    private State state;
    private float accumTime;

    private PlayerLogic targetPlayer;
    private bool groundPass;

    public PA_GoalKeeperThrowBall(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.GoalKeeperThrowBall;
        isCancellable = false;
    }

    public override string GetName()
    {
        return "GoalKeeperThrowBall";

    }

    public override string GetDebugName()
    {
        return "GoalKeeperThrowBall";
    }

    public void SetStartParams(PlayerLogic targetPlayer, bool groundPass = true)
    {
        this.groundPass = groundPass;
        if (targetPlayer != null)
        {
            this.targetPlayer = targetPlayer;
        }
        else
        {
            // With no receiver given, the closest player of the keeper's own team is used.
            this.targetPlayer = PlayerLogicHelper.GetClosestPlayer(player.GetTeam(), player.Position, false);
        }

        // Facing is set here, before OnStart, so the keeper is already turned when the throw
        // animation begins.
        player.FaceAt(this.targetPlayer);

        state = State.None;
    }

    protected override void OnStart()
    {
        base.OnStart();

        playerAnimator.SetTrigger("finishAnim");
        player.GetMover().StopMove();
        playerAnimator.SetBool("isGoalKeeper", true);
        playerAnimator.SetTrigger("throw");

        accumTime = 0;
        state = State.ThrowBall;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (state)
        {
            case State.ThrowBall:
                {
                    accumTime += Time.deltaTime;

                    if (accumTime >= 0.8f)
                    {
                        if (groundPass && !MonoBehaviorSingleton<Ball>.Instance.IsGrounded())
                        {
                            groundPass = false;
                        }

						//Calculate direction.
						Vector3 dir = (targetPlayer.Position - player.Position).normalized;

						float dist = Vector3.Distance(targetPlayer.Position, player.Position);

                        // Horizontal speed grows by 4 per unit of distance and is clamped to
                        // 5..15. A receiver 2 units away gets 8, one 1 unit away gets 5, and one
                        // 10 units away gets 15. The vertical part is a fixed 12, so every throw
                        // is lofted.
                        float z_spd = Mathf.Clamp(dist * 4f, 5f, 15f);

                        Vector3 velocity = new Vector3(dir.x * z_spd, 12f, dir.z * z_spd);
                        
                        MonoBehaviorSingleton<Ball>.Instance.PassWithVelocity(player, velocity, true);
                        Debug.LogFormat("PassWithVelocity to: {0}", targetPlayer.GetName());
                        // Resets the timer so the 0.2 s after-throw pause is counted from the
                        // release.
                        accumTime = 0;
                        state = State.AfterThrow;
                    }
                    break;
                }

            case State.AfterThrow:
                {
                    accumTime += Time.deltaTime;
                    if (accumTime >= 0.2f)
                    {
                        // Clearing the shooter happens only after the pause, so the ball keeps its
                        // shooter through the first 0.2 s of flight.
                        MonoBehaviorSingleton<Ball>.Instance.ClearShooter();
                        SetActionFinished();

                        state = State.None;
                    }
                    break;
                }
        }
    }
}
