/*
 * Moves a player either along a steerable direction or to a fixed point. It handles turning,
 * sprinting, stamina and animation, while the mover follows the path. In direction mode
 * (SetStartParams, ChangeDir or ball pursuit), the target is re-projected 4 units ahead of the
 * player each frame. In point mode (SetStartParamsPoint), the target stays fixed and the action
 * finishes when the mover arrives. Sprint is re-evaluated every frame from input, stamina and the
 * team's SuperSpeed action. ExitAction restores a non-sprint max speed on finish or cancel.
 */
using UnityEngine;

public class PA_RunToDir : PlayerAction
{
    private const string Id = "PlayerRunToDir";
    /// <summary>
    /// SetChangeDirAngle enters Rotating when a turn larger than 30 degrees is needed. Every other
    /// frame runs in None.
    /// </summary>
    private enum State { None, Rotating, Dribbling }

    PlayerMover mover;

    Vector3 targetWorldPos;

    Transform keepLookingTo;

    bool isSprinting;
    bool sprintSetByKeyb;
    bool showGamepad;
    bool isControlledPlayer;
    bool tryToSprint;
    /// <summary>
    /// Multiplies the final speed in Sprint. SetStartParamsPoint resets it to 1.
    /// </summary>
    float npcSpeedMultiplier;

    TeamActionManager actionManager;

    State state;
    float rotateSpeed;
    Quaternion fromQuat;
    Quaternion toQuat;
    float accumTime;

    float maxSpeed;

    bool isDribbling;
    /// <summary>
    /// Seconds since the dribble began; isDribbling clears once this passes DribblingTime.
    /// </summary>
    float dribblingAccumTime;

    /// <summary>
    /// True in direction mode. OnUpdate then re-projects targetWorldPos from movDir on each
    /// non-rotating frame.
    /// </summary>
    bool updateTargetPos;
    Vector3 movDir;
    bool persuitBall;

    /// <summary>
    /// Halves speed when stamina is below 0.1, and also sets the largest slowdown when turning.
    /// </summary>
    private const float ExhaustedMultiplier = 0.5f;
    private const float InjuredMultiplier = 0.5f;

    private const float DribblingTime = 1f;

    public PA_RunToDir(PlayerLogic player) : base(player)
    {
        this.actionType = PlayerActionType.RunToDir;
        this.isCancellable = true;
        // Cached once at construction, so the action keeps using the team it was created for.
        this.actionManager = player.GetTeam().GetTeamActionManager();
    }

    public override string GetName()
    {
        return Id;
    }

    public void SetStartParams(Vector3 dir, bool tryToSprint, Transform keepLookingTo = null, bool persuitBall = false, float npcSpeedMultiplier = 1f)
    {
        this.persuitBall = persuitBall;
        this.keepLookingTo = keepLookingTo;
        this.npcSpeedMultiplier = npcSpeedMultiplier;
        this.movDir = dir;
        this.updateTargetPos = true;
        // The target is 4 units along dir, clamped into the field. A player at (0,0,0) with dir
        // (1,0,0) gets (4,0,0).
        this.targetWorldPos = MonoBehaviorSingleton<Field>.Instance.ClampPositionToBeInsideField(player.Position + movDir * 4f, 0f);

        this.sprintSetByKeyb = false;
        this.isSprinting = false;
        this.tryToSprint = tryToSprint;
    }

    public void SetStartParamsPoint(Vector3 targetWorldPos, bool tryToSprint, Transform keepLookingTo = null)
    {
        this.keepLookingTo = keepLookingTo;
        this.persuitBall = false;
        this.npcSpeedMultiplier = 1f;
        // The target is fixed: OnUpdate leaves it alone, and the action finishes when the mover
        // reaches it.
        this.updateTargetPos = false;
        this.targetWorldPos = MonoBehaviorSingleton<Field>.Instance.ClampPositionToBeInsideField(targetWorldPos, 0f);
        this.sprintSetByKeyb = false;
        this.isSprinting = false;
        this.tryToSprint = tryToSprint;
    }

    public void ChangeDir(Vector3 dir, bool tryToSprint = false, Transform keepLookingTo = null)
    {
        // An explicit direction change ends ball pursuit.
        this.persuitBall = false;
        this.changeDir(dir, tryToSprint, keepLookingTo);
    }

    /// <summary>
    /// Shared by ChangeDir and by pursuit in OnUpdate. It pushes the new target to the mover at
    /// once, so it needs the mover that OnStart assigns. Only players other than the controlled one
    /// get evasion.
    /// </summary>
    private void changeDir(Vector3 dir, bool tryToSprint = false, Transform keepLookingTo = null)
    {
        this.keepLookingTo = keepLookingTo;
        this.tryToSprint = tryToSprint;

        this.movDir = dir;
        this.updateTargetPos = true;
        this.targetWorldPos = MonoBehaviorSingleton<Field>.Instance.ClampPositionToBeInsideField(player.Position + movDir * 4f, 0f);
        isControlledPlayer = MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer() == player;
        this.mover.UpdateTargetPoint(this.targetWorldPos, !isControlledPlayer);
    }

    public void Dribble(DribbleType dribbleVariation = DribbleType.JumpDribble)
    {
        // A dribble that is already running is not restarted. Dribble only starts the animation
        // and stamina display, and OnUpdate times it out.
        if (isDribbling)
        {
            return;
        }

        this.playerAnimator.SetInteger("variation", (int)dribbleVariation);
        this.playerAnimator.SetTrigger("dribble");
        player.UI.ShowStaminaFor(DribblingTime);

        isDribbling = true;
        dribblingAccumTime = 0f;
    }

    public void ChangeSprint(bool tryToSprint)
    {
        this.tryToSprint = tryToSprint;
    }

    protected override void OnStart()
    {
        base.OnStart();

        isControlledPlayer = MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer() == player;

        mover = player.GetMover();

        // Sprint sets the mover's max speed and returns it, so the move starts at the
        // sprint-adjusted speed.
        float speed = Sprint(WantSprint());
        SetChangeDirAngle();

        if (isControlledPlayer)
        {
            // The controlled player moves without evasion; other players evade.
            this.mover.StartMoveNoEvade(targetWorldPos, speed);
        }
        else
        {
            this.mover.StartMoveEvade(targetWorldPos, speed, false, true, true, null);
        }

        player.UI.ShowDebugMove(targetWorldPos);

        if (MonoBehaviorSingleton<InputManager>.Instance.showVirtualGamePad && MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer() == player)
        {
            MonoBehaviorSingleton<GamepadUI>.Instance.ShowAtScreenPos(MonoBehaviorSingleton<InputManager>.Instance.GetTapDownPos());
            this.showGamepad = true;
        }
        else
        {
            this.showGamepad = false;
        }
            
        playerAnimator.SetBool("injured", player.GetProgressData().IsInjured());

        // The reference speed for the run blend always includes the sprint multiplier. A player
        // who is not sprinting therefore blends only part of the way.
        maxSpeed = (player.HasBall() ? playerProps.GetSpeedWithBall() : playerProps.GetSpeed()) * playerProps.GetSprintSpeedMultiplier();

        // If the mover is already done at start, the action finishes immediately.
        if (mover.IsFinished() == false)
        {
            this.playerAnimator.SetBool("move", true);
        }
        else
        {
            this.SetActionFinished();
        }

        isDribbling = false;
    }

    private void SetChangeDirAngle()
    {
        // Atan2(z,x) × -Rad2Deg + 90 turns a direction into a yaw with +z at 0 and +x at 90. A dir
        // of (1,0,0) gives 90, and (0,0,1) gives 0.
        Vector3 dir = (targetWorldPos - player.Position).normalized;
        float playerAngle = AngleUtil.Normalize(player.transform.localRotation.eulerAngles.y);
        float newAngle = AngleUtil.Normalize(Mathf.Atan2(dir.z, dir.x) * -Mathf.Rad2Deg + 90f);
        float angleDif = Mathf.Abs(AngleUtil.Normalize(Mathf.Abs(playerAngle - newAngle)));

        // Turns of up to 30 degrees snap at once. Larger turns are animated with Slerp in
        // OnUpdate.
        if (angleDif > 30f)
        {
            if (state == State.None)
            {
                // The slowdown applies only when a rotation begins, with factor 1 − 0.5 ×
                // angle/180. A 90-degree turn gives 0.75, and a 180-degree turn gives 0.5.
                mover.DecSpeed(1f - (ExhaustedMultiplier * (angleDif / 180f)));
                state = State.Rotating;
            }

            // accumTime grows by deltaTime × rotateSpeed up to 1, so a turn lasts angleDif/360 s.
            // At 90 degrees, rotateSpeed is 4 and the turn takes 0.25 s.
            rotateSpeed = (180f / angleDif) * 2f;
            accumTime = 0f;
            fromQuat = player.transform.localRotation;
            toQuat = Quaternion.Euler(0f, newAngle, 0f);
        }
        else
        {
            player.transform.localRotation = Quaternion.Euler(0f, newAngle, 0f);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (this.persuitBall)
        {
            // Pursuit re-aims at the ball every frame. Because changeDir receives false and null,
            // tryToSprint and keepLookingTo are overwritten while pursuing.
            this.changeDir((MonoBehaviorSingleton<Ball>.Instance.Position - player.Position).normalized, false);
        }

        switch (this.state)
        {
            case State.Rotating:
            {
                this.accumTime += Time.deltaTime * rotateSpeed;
                // Once accumTime reaches 1, the state returns to None and target updates resume.
                this.player.transform.localRotation = Quaternion.Slerp(fromQuat, toQuat, this.accumTime);
                if (this.accumTime >= 1f)
                {
                    this.accumTime = 0f;
                    this.state = State.None;
                }

                break;
            }
            default:
            {
                if (this.updateTargetPos)
                {
                    // This branch is skipped during Rotating, so the target is not re-projected
                    // mid-turn.
                    this.targetWorldPos = MonoBehaviorSingleton<Field>.Instance.ClampPositionToBeInsideField(this.player.Position + movDir * 4f, 0f);
                    this.isControlledPlayer = MonoBehaviorSingleton<TeamManager>.Instance.GetControlledPlayer() == this.player;
                    this.mover.UpdateTargetPoint(this.targetWorldPos, !this.isControlledPlayer);
                }

                break;
            }
        }

        // Runs every frame, so sprint starts and stops follow changes in input and stamina.
        Sprint(WantSprint());
        
        if (this.isDribbling)
        {
            this.dribblingAccumTime += Time.deltaTime;
            if (this.dribblingAccumTime > DribblingTime)
            {
                isDribbling = false;
            }
        }

        if (!actionManager.IsActionActive(SpecialActionType.SuperSpeed))
        {
            // Stamina is not updated while the team's SuperSpeed action is active.
            playerProps.UpdateStaminaDuringMatch(true, isSprinting);
        }

        if (player.IsTheControlledPlayer() && !MonoBehaviorSingleton<SpecialKickManager>.Instance.IsInActionMode() && player.IsIdleOrPerformingBasicActions())
        {
            PlayerLogic playerOwner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
            // The owner is an opponent when its opposing side equals this player's side. Within 2
            // units, the run ends and a steal attempt starts.
            if (playerOwner != null && playerOwner.GetOpposingTeamSide() == player.GetTeamSide())
            {
                float distToBall = Vector3.Distance(player.Position, MonoBehaviorSingleton<Ball>.Instance.Position);
                if (distToBall < 2f)
                {
                    playerAnimator.SetBool("move", false);
                    SetActionFinished();
                    player.StartAction_AttemptSteal(true);
                }
            }
        }

        // Mathf.Lerp clamps t to 0–1. runBTParam therefore spans 0–2 and saturates at maxSpeed.
        // speedMultiplier runs from 1 at rest to 2 at speed 8 and above; speed 4 gives 1.5.
        this.playerAnimator.SetFloat("runBTParam", Mathf.Lerp(0, 2, this.mover.GetCurrentSpeed() / maxSpeed));
        this.playerAnimator.SetFloat("speedMultiplier", Mathf.Lerp(1f, 2f, this.mover.GetCurrentSpeed() / 8f));

        if (this.mover.IsFinished())
        {
            if (keepLookingTo == null)
            {
                // Y is set to 0 so the player turns toward the ball without tilting.
                this.player.FaceAt(new Vector3(MonoBehaviorSingleton<Ball>.Instance.Position.x, 0f, MonoBehaviorSingleton<Ball>.Instance.Position.z));
            }
            else
            {
                this.player.FaceAt(new Vector3(keepLookingTo.position.x, 0f, keepLookingTo.position.z));
            }

            this.mover.StopMove();
            this.playerAnimator.SetBool("move", false);
            SetActionFinished();
        }
    }

    public void SprintKey(bool sprint)
    {
        sprintSetByKeyb = sprint;
        Sprint(sprint);
    }

    /// <summary>
    /// Sprint uses hysteresis. It starts only when the player is not injured and stamina is at
    /// least 0.1, unless SuperSpeed overrides. Once sprinting, it stops only when stamina drops
    /// below 0.05 or sprint is no longer wanted. The resulting max speed is then applied to the
    /// mover and returned.
    /// </summary>
    private float Sprint(bool wantToSprint)
    {
        if (wantToSprint)
        {
            if (this.isSprinting == false)
            {
                if ((!IsInjured() && !IsExhausted()) || actionManager.IsActionActive(SpecialActionType.SuperSpeed))
                {
                    if (showGamepad)
                    {
                        MonoBehaviorSingleton<GamepadUI>.Instance.SetColorSprint();
                    }

                    if (!actionManager.IsActionActive(SpecialActionType.SuperSpeed))
                    {
                        player.UI.ShowStamina();
                    }
                    player.ActivateFX(PlayerFX.CircularAura);

                    this.isSprinting = true;
                }
            }
            else
            {
                if (IsVeryExhausted())
                {
                    if (showGamepad)
                    {
                        MonoBehaviorSingleton<GamepadUI>.Instance.SetColorNormal();
                    }

                    this.isSprinting = false;

                    player.UI.HideStamina();
                    player.DeactivateSprintFX();
                }
            }
        }
        else
        {
            if (this.isSprinting)
            {
                if (showGamepad)
                {
                    MonoBehaviorSingleton<GamepadUI>.Instance.SetColorNormal();
                }

                this.isSprinting = false;
                player.UI.HideStamina();
                player.DeactivateSprintFX();
            }
        }

        float baseSpeed = player.HasBall() ? playerProps.GetSpeedWithBall() : playerProps.GetSpeed();
        float sprintMultiplier = this.isSprinting ? playerProps.GetSprintSpeedMultiplier() : 1f;
        float exhaustedMultiplier = IsExhausted() ? ExhaustedMultiplier : 1f;
        // With base 6, sprint multiplier 1.5 and an NPC multiplier of 1, full sprint is 9. A
        // player still sprinting at stamina 0.07 gets 6 × 1.5 × 0.5 = 4.5.
        float finalSpeed = baseSpeed * sprintMultiplier * exhaustedMultiplier * this.npcSpeedMultiplier;
        mover.ChangeMaxSpeed(finalSpeed);

        return finalSpeed;
    }

    private bool IsExhausted()
    {
        return playerProps.progressData.GetMatchStamina() < 0.1f;
    }

    private bool IsInjured()
    {
        return playerProps.progressData.IsInjured();
    }

    private bool IsVeryExhausted()
    {
        return playerProps.progressData.GetMatchStamina() < 0.05f;
    }

    private bool WantSprint()
    {
        if (player.IsTheControlledPlayer())
        {
            float moveDelta = MonoBehaviorSingleton<InputManager>.Instance.GetMoveDeltaPos();
            bool touchPressureSprint = false;

            // Only the first touch is checked, and only on devices that report pressure; a
            // pressure above 2 counts as a sprint request.
            if (Input.touchPressureSupported && Input.touchCount > 0)
            {
                touchPressureSprint = Input.touches[0].pressure > 2.0f;
            }

            // For the controlled player, any input source can request a sprint, including a move
            // drag larger than 140.8.
            return tryToSprint || sprintSetByKeyb || touchPressureSprint ||
                GamePad.GetButtonSprint() ||
                moveDelta > 140.8f ||
                this.actionManager.IsActionActive(SpecialActionType.SuperSpeed);
        }

        // Players other than the controlled one sprint only on request or under SuperSpeed.
        return tryToSprint || this.actionManager.IsActionActive(SpecialActionType.SuperSpeed);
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
        // Max speed is restored without the sprint and NPC multipliers, but exhaustion halving is
        // kept.
        float baseSpeed = player.HasBall() ? playerProps.GetSpeedWithBall() : playerProps.GetSpeed();
        float exhaustedMultiplier = IsExhausted() ? ExhaustedMultiplier : 1f;
        mover.ChangeMaxSpeed(baseSpeed * exhaustedMultiplier);
        player.UI.HideStamina();
        player.DeactivateSprintFX();
    }

    public bool IsSprinting()
    {
        return this.isSprinting;
    }

    public bool IsDribbling()
    {
        return this.isDribbling;
    }
}
