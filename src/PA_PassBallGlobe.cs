/*
 * Sends a lofted pass. OnStart turns the passer toward the target and triggers the "pass"
 * animation. OnUpdate then waits 0.1 s, launches the ball up and toward the receiver at a speed
 * clamped to 10–20, and ends the action after a further 0.5 s. SetStartParams supplies the target
 * beforehand. A null target sends the ball along the passer's forward direction at the 20 cap.
 */
using UnityEngine;

public class PA_PassBallGlobe : PlayerAction
{
    private const string Id = "PA_PassBallGlobe";
    private enum State { None, KickAnim, Pass, AfterPass, }

    PlayerLogic targetPlayer;
    State state;
    Vector3    passDirectionNorm;
    float accumTime;

    Quaternion rotFrom;
    Quaternion rotTo;
    Quaternion rotFrom2;

    public PA_PassBallGlobe(PlayerLogic player)
        : base(player)
    {
        this.actionType = PlayerActionType.PassBallGlobe;
        this.isCancellable = true;
    }

    public override string GetName()
    {
        return Id;
    }

    public void SetStartParams(PlayerLogic targetPlayer)
    {
        this.targetPlayer = targetPlayer;
        this.state = State.None;
    }

    protected override void OnStart()
    {
        base.OnStart();
        this.accumTime = 0f;
        if (this.targetPlayer != null)
        {
            passDirectionNorm = (targetPlayer.Position - player.Position);
            // The turn toward the target is computed and then undone, so rotFrom and rotTo hold
            // the start and end headings. The receiver's rotation is likewise restored after
            // FaceAt, which leaves it unchanged.
            rotFrom = player.transform.localRotation;
            player.FaceAt(targetPlayer.Position);
            rotTo = player.transform.localRotation;
            player.transform.localRotation = rotFrom;

            rotFrom2 = targetPlayer.transform.localRotation;
            targetPlayer.FaceAt(player.Position);
            targetPlayer.transform.localRotation = rotFrom2;

            // The heading change is folded into 0–180. For example, headings of 350 and 10 give
            // 340, which becomes 20.
            float angle = Mathf.Abs(rotFrom.eulerAngles.y - rotTo.eulerAngles.y);
            if (angle > 180f)
            {
                angle = 360 - angle;
            }

            // After the restore, the passer is turned for real to face the target.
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
                if (accumTime >= 0.1f)
                {
                    state = State.Pass;
                }

                break;
            }

            case State.Pass:
            {
                MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_BALL_PASS);

                // This default applies only when there is no target, and it clamps to the 20 cap
                // below.
                float dist = 50f;
                if (this.targetPlayer != null)
                {
                    passDirectionNorm = (targetPlayer.Position - player.Position).normalized;
                    // The direction and distance are recomputed at release, since players may have
                    // moved during the 0.1 s wind-up.
                    dist = Vector3.Distance(targetPlayer.Position, player.Position);
                }
                else
                {
                    passDirectionNorm = player.transform.forward;
                }

                MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(null);


                // The vertical part equals the clamped distance. A 15-unit pass launches at
                // (dx×15, 15, dz×15), which is 45 degrees for a level direction. A 5-unit pass is
                // raised to 10, and a 30-unit pass is capped at 20.
                float magnitude = Mathf.Clamp(dist, 10f, 20f);
                this.passDirectionNorm = new Vector3(this.passDirectionNorm.x * magnitude, magnitude, this.passDirectionNorm.z * magnitude);
                MonoBehaviorSingleton<Ball>.Instance.PassWithVelocity(player, this.passDirectionNorm);

                // For a user-controlled team, control moves to the receiver at release.
                if (this.targetPlayer != null && targetPlayer.GetTeam().GetControlledBy() == ControlledBy.USER_CONTROL)
                {
                    MonoBehaviorSingleton<TeamManager>.Instance.SetControlledPlayer(this.targetPlayer);
                }

                this.state = State.AfterPass;
                this.accumTime = 0f;

                break;
            }

            case State.AfterPass:
            {
                this.accumTime += Time.deltaTime;
                // After 0.5 s the shooter is cleared and the action finishes.
                if (this.accumTime > .5f)
                {
                    state = State.None;

                    MonoBehaviorSingleton<Ball>.Instance.ClearShooter();
                    this.SetActionFinished();
                }
                break;
            }
        }
    }
}
