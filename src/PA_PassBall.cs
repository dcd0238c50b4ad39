/*
 * Runs a pass as a short timed sequence. OnStart turns the passer toward the target and fires the
 * "pass" animation trigger. OnUpdate then waits 0.1 s of kick animation, releases the ball in a
 * single Pass frame, and holds an AfterPass phase for 0.5 s before finishing. SetStartParams
 * supplies targetPlayer and passType, which drive every branch; a null target sends the ball along
 * the passer's forward direction. In the PassToKick variant, the receiver also starts a special
 * kick at a chosen goal section before the ball reaches it.
 */
using UnityEngine;
using System;

public class PA_PassBall : PlayerAction
{
    private const string Id = "PlayerPassBall";
    /// <summary>
    /// OnStart goes straight to KickAnim, and OnUpdate then moves through Pass and AfterPass back
    /// to None.
    /// </summary>
    private enum State { None, Rotating, KickAnim, Pass, AfterPass, }

    PlayerLogic targetPlayer;
    PassType passType;
    State state;
    Vector3    passDirectionNorm;
    float accumTime;

    public PA_PassBall(PlayerLogic player)
        : base(player)
    {
        this.actionType = PlayerActionType.PassBall;
        this.isCancellable = true;
    }

    public override string GetName()
    {
        return Id;
    }

    public void SetStartParams(PlayerLogic targetPlayer, PassType passType = PassType.Ground)
    {
        this.targetPlayer = targetPlayer;
        this.passType = passType;
        this.state = State.None;
    }

    protected override void OnStart()
    {
        base.OnStart();
        this.accumTime = 0f;
        if (this.targetPlayer != null)
        {
            // This value is not normalized. The Pass state recomputes and normalizes it from the
            // positions at release time, since either player may have moved during the kick
            // animation.
            passDirectionNorm = (targetPlayer.Position - player.Position);
            player.FaceAt(targetPlayer.Position);
        }
        else
        {
            passDirectionNorm = player.transform.forward;
        }

        this.playerAnimator.SetTrigger("pass");
        this.state = State.KickAnim;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (state)
        {
            case State.KickAnim:
            {
                accumTime += Time.deltaTime;
                // accumTime adds real frame time, so the ball leaves after at least 0.1 s at any
                // frame rate. The Pass case leaves its own state in the same frame, so it runs
                // once.
                if (accumTime >= 0.1f)
                {
                    state = State.Pass;
                }

                break;
            }

            case State.Pass:
            {
                MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_BALL_PASS);

                float dist;
                if (this.targetPlayer != null)
                {
                    passDirectionNorm = (targetPlayer.Position - player.Position).normalized;
                    dist = Vector3.Distance(targetPlayer.Position, player.Position);
                    targetPlayer.LockUntilReceiveBall();
                }
                else
                {
                    passDirectionNorm = player.transform.forward;
                    // With no target, the launch formulas use this fixed distance: 10 × 3 = 30 for
                    // a ground pass, and 10 × 4 = 40 clamped to 15 for a lofted one.
                    dist = 10f;
                }

                // Ownership is cleared before the ball is given velocity, so the passer no longer
                // holds it when it is launched.
                MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(null);

                switch (passType)
                {
                    case PassType.Ground:
                    {
                        if (this.targetPlayer != null)
                        {
                            // Speed is three units per unit of distance, clamped to 30–50. A
                            // 12-unit pass goes at 36, a 5-unit pass is raised to 30, and a
                            // 20-unit pass is capped at 50.
                            MonoBehaviorSingleton<Ball>.Instance.PassWithVelocity(player, passDirectionNorm * Mathf.Clamp(dist * 3f, 30f, 50f));
                        }
                        else
                        {
                            MonoBehaviorSingleton<Ball>.Instance.PassWithVelocity(player, passDirectionNorm * Mathf.Clamp(dist * 3f, 30f, 50f));
                        }

                        break;
                    }

                    case PassType.PassToKick:
                    {
                        if (this.targetPlayer != null)
                        {
                            // The receiver's special kick is started before the magnetic pass is
                            // sent toward it.
                            TargetPlayerKickToGoal();

                            MonoBehaviorSingleton<Ball>.Instance.MagneticPass(player, this.targetPlayer, 40f, 4f);
                        }
                        else
                        {
                            float magnitude = Mathf.Clamp(dist * 4f, 5f, 15f);
                            // The horizontal part is the forward direction scaled by magnitude,
                            // and the vertical part equals magnitude. For a level forward vector
                            // the ball therefore leaves at 45 degrees.
                            this.passDirectionNorm = new Vector3(this.passDirectionNorm.x * magnitude, magnitude, this.passDirectionNorm.z * magnitude);
                            MonoBehaviorSingleton<Ball>.Instance.PassWithVelocity(player, this.passDirectionNorm);
                        }

                        break;
                    }

                    case PassType.Air:
                    {
                        if (this.targetPlayer != null)
                        {
                            // Air pass speed is four units per unit of distance, clamped to 30–50.
                            // A 10-unit pass gives 40, and a 5-unit pass is raised to 30.
                            float magnitude = Mathf.Clamp(dist * 4f, 30f, 50f);
                            MonoBehaviorSingleton<Ball>.Instance.MagneticPass(player, this.targetPlayer, magnitude, 1f);
                        }
                        else
                        {
                            float magnitude = Mathf.Clamp(dist * 4f, 5f, 15f);
                            this.passDirectionNorm = new Vector3(this.passDirectionNorm.x * magnitude, magnitude, this.passDirectionNorm.z * magnitude);
                            MonoBehaviorSingleton<Ball>.Instance.PassWithVelocity(player, this.passDirectionNorm);
                        }

                        break;
                    }
                }

                // For a user-controlled team, control moves to the receiver as soon as the ball is
                // released.
                if (this.targetPlayer != null && targetPlayer.GetTeam().GetControlledBy() == ControlledBy.USER_CONTROL)
                {
                    MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(this.targetPlayer);
                }

                if (player.IsGoalKeeper())
                {
                    this.playerAnimator.SetBool("guard", true);
                }

                this.state = State.AfterPass;
                // Reset so that AfterPass measures its 0.5 s from the moment of release.
                this.accumTime = 0f;

                break;
            }

            case State.AfterPass:
            {
                this.accumTime += Time.deltaTime;
                if (this.accumTime > .5f)
                {
                    state = State.None;

                    // The shooter is cleared only after the 0.5 s delay, and then the action ends.
                    MonoBehaviorSingleton<Ball>.Instance.ClearShooter();
                    this.SetActionFinished();
                }
                break;
            }
        }
    }

    private void TargetPlayerKickToGoal()
    {
        // Picks a goal section from the opposing goalkeeper's sideways position and two random
        // rolls, then starts the receiver's IceShootChilena kick at it with chipping enabled.
        PlayerLogic gk = targetPlayer.GetOpposingTeam().GetGoalKeeper();

        bool isT1 = targetPlayer.GetTeamSide() == TeamSide.Team1;

        GoalCol col;
        // The goalkeeper counts as off-centre beyond ±0.5 on x, and the tests are mirrored by team
        // side. For Team1, a keeper at x = -1 gives Right and one at x = 1 gives Left; for the
        // other side it is the reverse.
        if ((!isT1 && gk.Position.x > 0.5f) || (isT1 && gk.Position.x < -0.5f))
        {
            col = GoalCol.Right;
        }
        else if ((!isT1 && gk.Position.x < -0.5f) || (isT1 && gk.Position.x > 0.5f))
        {
            col = GoalCol.Left;
        }
        else
        {
            // When the keeper is within ±0.5 of the centre, the column comes from a roll: below
            // 0.33 gives Right, below 0.67 gives Middle, and anything else gives Left.
            float colRandom = RandomTable.GetRandom();
            if (colRandom < .33f)
            {
                col = GoalCol.Right;
            }
            else if (colRandom < .67f)
            {
                col = GoalCol.Middle;
            }
            else
            {
                col = GoalCol.Left;
            }
        }

        // The row uses a separate roll with the same thresholds, so column and row are chosen
        // independently.
        float rowRandom = RandomTable.GetRandom();
        GoalRow row;
        if (rowRandom < .33f)
        {
            row = GoalRow.Top;
        }
        else if (rowRandom < .67f)
        {
            row = GoalRow.Middle;
        }
        else
        {
            row = GoalRow.Bottom;
        }

        bool isSharpShooter = targetPlayer.GetProps().HasPerk(PlayerPerks.SharpShooter);
        // SharpShooter lowers the upper bound of the shot power from 0.8 to 0.7; the lower bound
        // stays 0.35.
        float power = isSharpShooter ? UnityEngine.Random.Range(0.35f, 0.7f) : UnityEngine.Random.Range(0.35f, 0.8f);

        Vector3 goalPos = targetPlayer.GetOpposingTeam().GetGoal().GetGoalSection(col, row);
        targetPlayer.StartAction_SpecialKick(goalPos, power, 0f, SuperKickType.IceShootChilena, true);
    }
}
