/*
 * Runs a sliding tackle. OnStart picks a target, a tackle type and a direction, sends the mover
 * far along that direction, and decides up front whether the tackle will succeed. OnUpdate then
 * steps through a state machine. StartTackle plays the animation. Tackling steers and checks for
 * contact, which makes the victim fall, can steal the ball and can injure the victim.
 * TacklingNoStealCheck waits out the tackle duration, and EndingTackle waits the end duration.
 * Finish and cancel share ExitAction, which undoes the camera, rotation, effects and the event
 * listener that OnStart registered.
 */
using UnityEngine;

public class PA_Tackle : PlayerAction
{
    /// <summary>
    /// Compared against the distance between the tackler and the target player, not the ball. Below
    /// it, a tackle set to fail triggers the target's dribble.
    /// </summary>
    public const float MinDistanceToBallForTackle = 3.0f;

    enum State
    {
        None,
        StartTackle,
        Tackling,
        TacklingNoStealCheck,
        EndingTackle,
        End
    }

    State state;
    float accumTime;
    PlayerMover mover;
    PlayerLogic targetPlayer;
    /// <summary>
    /// Fixed once in OnStart. Tackling only steers and checks contact when this is true.
    /// </summary>
    bool willBeTackeSuccessful;
    float tackleDuration;
    bool fakeTackle;
    TackleTypeHelper tackleTypeHelper;
    /// <summary>
    /// Mover speed before the tackle; OnFinish puts it back.
    /// </summary>
    float startSpeed;
    bool alwaysSuccesful;

    public PA_Tackle(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.Tackle;
        state = State.None;
        isCancellable = false;
        alwaysSuccesful = false;

    }

    public override string GetName()
    {
        return "PlayerTackle";
    }

    public override string GetDebugName()
    {
        return "PlayerTackle";
    }

    /// <summary>
    /// Both flags are overwritten on every call. With the defaults, a real tackle is made and
    /// success is decided in OnStart.
    /// </summary>
    public void SetStartParams(bool fakeTackle = false, bool alwaysSuccesful = false)
    {
        this.fakeTackle = fakeTackle;
        this.alwaysSuccesful = alwaysSuccesful;
    }

    protected override void OnStart()
    {
        base.OnStart();

        accumTime = 0f;

        mover = player.GetMover();

        // Prefers the ball owner if within 5 units. Otherwise it asks the helper for an opponent,
        // passing 5 and 45. The result may be null.
        targetPlayer = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
        //si el jugador que tiene la bola está a más de 5 metros...
        if (targetPlayer == null || (targetPlayer != null && Vector3.Distance(player.Position, targetPlayer.Position) > 5f))
        {
            //tries to find first enemy player in a free angle
            targetPlayer = PlayerLogicHelper.GetClosestOpponentTeamPlayerInLineOfSight(player, 5f, 45f);
        }

        // Captured before StartMoveNoEvade changes the speed.
        startSpeed = mover.GetCurrentSpeed();
        // This random type may still be replaced by the sweep type below.
        tackleTypeHelper = TackleTypeHelper.GetRandom();

        Vector3 direction;
        if (targetPlayer != null)
        {
            //Hace entrada a un jugador
            direction = (targetPlayer.Position - player.Position).normalized;
        }
        else if (Vector3.Distance(MonoBehaviorSingleton<Ball>.Instance.Position, player.Position) > 5.0f)
        {
            //if ball is too far away, do forward tackle
            direction = player.transform.forward;
        }
        else
        {
            //Hace entrada a bola
            tackleTypeHelper = TackleTypeHelper.GetSweep();
            // The sweep type is used only when there is no target player and the ball is within 5
            // units.
            direction = (MonoBehaviorSingleton<Ball>.Instance.Position - player.Position).normalized;
        }
        // Read after the type is final, so a sweep uses its own duration.
        tackleDuration = tackleTypeHelper.GetTackleStartDuration();
        {
            float tackleSpeed = tackleTypeHelper.GetTackleSpeed(startSpeed);

            // Aims 40 units along the direction, past any contact point, so the run continues
            // until steering changes it or the action ends.
            mover.StartMoveNoEvade(player.Position + direction * 40.0f, tackleSpeed, true);

            if (fakeTackle)
            {
                willBeTackeSuccessful = false;
            }
            else if (player.IsTheControlledPlayer() && MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() == TutorialType.DEFENSE)
            {
                //haremos que siempre sea exito la entrada
                willBeTackeSuccessful = true;
            }
            else
            {
                // Succeeds with no target, with alwaysSuccesful, when the solver allows it, or
                // when the target is not the ball owner. For example, an opponent found by the
                // line-of-sight search who has no ball is tackled successfully.
                willBeTackeSuccessful = targetPlayer == null || alwaysSuccesful || MatchActionSolver.CanTacklePlayer(player, targetPlayer) || (targetPlayer != MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner());
            }

            //if the tackle does not success and we are very close to targetPlayer, he will dribble
            if (!willBeTackeSuccessful && targetPlayer != null && Vector3.Distance(targetPlayer.Position, player.Position) < PA_Tackle.MinDistanceToBallForTackle)
            {

                // A planned failure within 3 units scores for the target's team. The target
                // dribbles only if it is idle or doing basic actions.
                targetPlayer.GetTeam().GetTeamActionManager().AddPointsPerTackle();

                if (targetPlayer.IsIdleOrPerformingBasicActions())
                {
                    targetPlayer.StartAction_Dribble(DribbleType.Random);
                }
            }

            // The close-up camera lasts until ExitAction switches it back to normal.
            MonoBehaviorSingleton<GameCamera>.Instance.SwitchToCloseUp(player, false);

            state = State.StartTackle;
            player.LookAtBall(false);

            // Removed again in ExitAction on both finish and cancel.
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnTackleNow", OnTackleNow, "PA_Tackle");

        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (state)
        {
            // Runs once, on the first update after OnStart.
            case State.StartTackle:
                PlayerFX playerFx = tackleTypeHelper.StartTackle();
                if (playerFx != PlayerFX.None)
                {
                    player.ActivateFX(playerFx);
                }
                playerAnimator.SetInteger("variation", tackleTypeHelper.GetVariationNum());
                playerAnimator.SetTrigger("tackle");
                accumTime = 0f;
                if (targetPlayer != null)
                {
                    state = State.Tackling;
                } else
                {
                    // Without a target there is nothing to hit, so the contact check is skipped.
                    state = State.TacklingNoStealCheck;
                }
                
                break;

            case State.Tackling:
                // Steering happens only while the ball is more than 1 unit away and the tackle is
                // planned to succeed.
                if (Vector3.Distance(MonoBehaviorSingleton<Ball>.Instance.Position, player.Position) > 1.0f && willBeTackeSuccessful)
                {

                    Vector3 playerToTarget = (targetPlayer.Position - player.Position).normalized;
                    // Re-aims 10 units toward the target only when it lies within 45 degrees of
                    // the facing. For example, 30 degrees re-aims, while 60 keeps the current
                    // course.
                    float angle = AngleUtil.Normalize(Vector3.Angle(player.transform.forward, playerToTarget));
                    if (-45.0f < angle && angle < 45.0f)
                    {
                        Vector3 targetPos = player.Position + playerToTarget * 10.0f;
                        mover.UpdateTargetPoint(targetPos, false);
                        player.transform.LookAt(targetPos);
                    }
                }


                //si entra dentro del radio del jugador que lleva la bola
                if (willBeTackeSuccessful)
                {
                    Vector3 sphereCenter = player.Position;
                    float distToPlayer = Vector3.Distance(sphereCenter, targetPlayer.Position);
                    // Contact means the target is within 1.5 units of the tackler.
                    if (distToPlayer < 1.5f)
                    {
                        PlayerLogic resultPlayer = targetPlayer;
                        if (resultPlayer.IsTackleable())
                        {
                            Debug.LogFormat("Tackled: {0}", resultPlayer.GetName());
                            float angleBetween = Vector3.Angle(player.transform.forward, resultPlayer.transform.forward);
                            // Random 50/50 choice of fall direction.
                            FallDownType fallDown = Random.Range(0f, 1f) < 0.5f ? FallDownType.DownBack : FallDownType.DownForward;
                            resultPlayer.StartAction_FallDown(angleBetween, fallDown);

                            MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnTackle(resultPlayer.GetTeam().GetTeamSide()));

                            //steal ball
                            bool changeBallOwner = false;
                            // The ball is stolen only if the victim holds it at contact.
                            if (resultPlayer.HasBall())
                            {
                                Debug.LogFormat("Tackle from player. new owner will be: {0}", player);
                                MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player);
                                changeBallOwner = true;
                            }

                            player.GetTeam().GetTeamActionManager().AddPointsPerTackle();

                            // Injury is possible only when the victim is on the other team, on the
                            // HOME side, not already injured, and the team's injury limit isn't
                            // reached.
                            if (player.GetTeamSide() != resultPlayer.GetTeamSide())
                            {
                                if (resultPlayer.GetTeamSide() == TeamSide.HOME)
                                {
                                    if (!resultPlayer.GetPlayerData().IsInjured() && !resultPlayer.GetTeam().GetTeamData().HasReachedMaximumInjuredInTheMatch())
                                    {
                                        // The integer Random.Range gives 0 to 99 and the test is
                                        // <=, so a probability constant of 5 matches 6 of 100
                                        // values.
                                        if (Random.Range(0, 100) <= GameConstants.PlayerIsInjuredProbability)
                                        {
                                            InjuriesEntry injury = MasterList<InjuriesMasterList, InjuriesEntry>.Instance.GetRandomInjury();
                                            resultPlayer.GetPlayerData().SetInjury(injury.index);

                                            MonoBehaviorSingleton<MatchUINotification>.Instance.Activate(LordUILocalization.Instance.GetText("MatchEvents", "Injury", "Player Injured!"), Color.white, string.Empty, Color.white, 2f);
                                        }
                                    }
                                }
                            }

                            if (changeBallOwner)
                            {
                                // The sweep-steal event is sent only when the ball actually
                                // changed hands.
                                MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnSweepSteal(player.GetTeamSide()));
                            }


                            // Leaves about 0.1 seconds of the duration. The addition below still
                            // runs this same frame, so the remaining time is 0.1 minus this
                            // frame's delta.
                            accumTime = tackleDuration - 0.1f;
                            state = State.TacklingNoStealCheck;


                        }
                        else
                        {
                            // A target that can't be tackled ends contact checks, but the running
                            // timer continues.
                            state = State.TacklingNoStealCheck;
                        }

                    }
                    
                }

                // Runs every frame in Tackling, including the frame where a hit just changed
                // state.
                accumTime += Time.deltaTime;
                if (accumTime > tackleDuration)
                {
                    playerAnimator.SetTrigger("finishAnim");
                    // Still in Tackling means no contact within the duration, so the target's team
                    // scores. The target is non-null here because Tackling is entered only with a
                    // target.
                    if (state == State.Tackling)
                    {
                        targetPlayer.GetTeam().GetTeamActionManager().AddPointsPerTackle();
                        Debug.LogFormat("Tried to tackle someone but SphereCastNonAlloc fails");
                    }

                    accumTime = 0f;
                    state = State.EndingTackle;
                }
                break;


            case State.TacklingNoStealCheck:
                accumTime += Time.deltaTime;
                if (accumTime > tackleDuration)
                {
                    playerAnimator.SetTrigger("finishAnim");
                    accumTime = 0f;
                    state = State.EndingTackle;
                }
                break;
            case State.EndingTackle:
                accumTime += Time.deltaTime;
                if (accumTime > tackleTypeHelper.GetTackleEndDuration())
                {
                    // The helper's cleanup runs before finishing. A cancel skips this and ends
                    // through OnCancel instead.
                    tackleTypeHelper.StopTackle(player);

                    state = State.End;
                    SetActionFinished();

                }
                break;
        }
    }

    public override void OnFinish()
    {
        // Finishing restores the pre-tackle speed, while cancelling stops the mover.
        mover.SetCurrentSpeed(startSpeed);
        ExitAction();
    }

    protected override void OnCancel()
    {
        mover.StopMove();
        playerAnimator.SetTrigger("finishAnim");
        ExitAction();
    }

    void ExitAction()
    {
        // Keeps only yaw, removing the tilt that transform.LookAt toward the target can leave.
        player.transform.localRotation = Quaternion.Euler(0f, player.transform.localRotation.eulerAngles.y, 0f);
        MonoBehaviorSingleton<GameCamera>.Instance.SwitchToNormal();
        player.LookAtBall(true);
        player.DeactivateFX();
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnTackleNow", OnTackleNow, "PA_Tackle");
    }


    void OnTackleNow(System.Object sender, GameEvent e)
    {
    }

}
