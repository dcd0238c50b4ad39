/*
 * Sends a player on a short run toward a point, at sprint speed when stamina allows, with a raised
 * hand. OnStart asks a teammate holding the ball to pass to this player, starts an evading move
 * and sets the animation. OnUpdate finishes once the mover arrives and turns the player toward the
 * ball or keepLookingTo. ExitAction, on finish or cancel, stops the move, withdraws the ball
 * request, and resets the animation and effects.
 */
using UnityEngine;

public class PA_ShortSprint : PlayerAction
{
    public const string Id = "ShortSprint";
    PlayerMover mover;

    Vector3 targetWorldPos;

    Transform keepLookingTo;

    bool isSprinting;
    float accumTime;

    PlayerLogic playerOwner;

    public PA_ShortSprint(PlayerLogic player)
    : base(player)
    {
        this.actionType = PlayerActionType.ShortSprint;
        this.isCancellable = true;
    }

    public override string GetName()
    {
        return Id;
    }

    public void SetStartParams(Vector3 dir, float distance, Transform keepLookingTo = null)
    {
        this.keepLookingTo = keepLookingTo;
        // The target is dir × distance from the current position, clamped inside the field with a
        // 0.05 margin.
        this.targetWorldPos = MonoBehaviorSingleton<Field>.Instance.ClampPositionToBeInsideField(player.Position + dir * distance, 0.05f);
        this.isSprinting = false;
    }

    protected override void OnStart()
    {
        playerOwner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
        if (playerOwner != null)
        {
            if (playerOwner == player)
            {
                Debug.LogWarning("A player with ball cannot start SprintShort action");
            }
            // Only a teammate owner is asked for the ball. ExitAction later calls AskForBall(null)
            // on whichever owner was stored.
            if (playerOwner.GetTeam() == player.GetTeam())
            {
                playerOwner.AskForBall(player);
            }
        }

        mover = player.GetMover();

        // Sprint is decided once at start and needs stamina above 0.1. It is not rechecked during
        // the run.
        isSprinting = CanSprint();

        // The speed without the ball is used whatever the player holds.
        float baseSpeed = playerProps.GetSpeed();
        float sprintSpeed = this.isSprinting ? playerProps.GetSprintSpeedMultiplier() : 1f;

        float finalSpeed = baseSpeed * sprintSpeed;
        this.mover.StartMoveEvade(targetWorldPos, finalSpeed, false, true, true, null);

        // The animation rate comes from speed clamped to 1.5–7. Speed 5.5 gives 1.5, speed 9 gives
        // about 1.77, and speed 1 gives about 0.77.
        playerAnimator.SetFloat("speedMultiplier", 0.5f + Mathf.Clamp(finalSpeed, 1.5f, 7f) / 5.5f);

        player.ActivateFX(PlayerFX.CircularAura);

        if (mover.IsFinished() == false)
        {
            this.playerAnimator.SetBool("move", true);
            this.playerAnimator.SetBool("raiseHand", true);
        }
        else
        {
            // If the mover is already at the target, the action finishes at once.
            this.SetActionFinished();
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (this.mover.IsFinished())
        {
            if (keepLookingTo == null)
            {
                this.player.FaceAt(new Vector3(MonoBehaviorSingleton<Ball>.Instance.Position.x, 0f, MonoBehaviorSingleton<Ball>.Instance.Position.z));
            }
            else
            {
                this.player.FaceAt(new Vector3(keepLookingTo.position.x, 0f, keepLookingTo.position.z));
            }

            this.SetActionFinished();
        }
    }

    private bool CanSprint()
    {
        return playerProps.progressData.GetMatchStamina() > 0.1f;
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
        this.isSprinting = false;
        mover.StopMove();

        if (playerOwner != null)
        {
            // Passing null withdraws the earlier request for the ball.
            playerOwner.AskForBall(null);
        }

        this.playerAnimator.SetBool("move", false);
        this.playerAnimator.SetBool("raiseHand", false);

        // Restores the normal animation rate that OnStart changed.
        this.playerAnimator.SetFloat("speedMultiplier", 1f);

        player.DeactivateFX();
    }

    public bool IsSprinting()
    {
        return this.isSprinting;
    }
}
