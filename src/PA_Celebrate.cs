/*
 * Drives a celebration after a goal. SetStartParams must run before the action starts: passing no
 * player marks this player as the scorer, who runs to the nearest celebration point for its team
 * side, while a teammate follows the given player. OnStart picks an animation variation from a
 * range that depends on role and on whether the celebration is static, starts the run and triggers
 * the animation. OnUpdate moves through running, arrival, an optional moving celebration and a
 * timed hold. OnFinish announces the end of the celebration only for the scorer.
 */
using UnityEngine;

public class PA_Celebrate : PlayerAction
{
    private enum State {None, RunningToCelebrationPoint, RunningToPlayer, CelebPointReached, CelebrationWithMovement}

    /// <summary>
    /// Inclusive variation ranges for the animator: 10 to 14 for a moving scorer, 0 to 4 for a
    /// moving teammate, 20 to 25 for a static celebration.
    /// </summary>
    private const int MinScorerDynCelebrationIdx = 10;
    private const int MaxScorerDynCelebrationIdx = 14;

    private const int MinDynCelebrationIdx = 0;	
    private const int MaxDynCelebrationIdx = 4;

    private const int MinStaCelebrationIdx = 20;
    private const int MaxStaCelebrationIdx = 25;

    private PlayerMover mover;
    private State state;
    private float accumTime;
    private Vector3 celebrationPoint;
    private CelebrationAnimInfo animInfo;

    private bool playerIsScorer;
    private PlayerLogic followThisPlayer;

    /// <summary>
    /// Set only for teammates, between 3 and 5 units; getting closer than this to the followed
    /// player ends the run.
    /// </summary>
    private float minDistanceToReachPlayer;

    /// <summary>
    /// -1 means pick a random variation in OnStart; any other value is treated as an offset into
    /// the role's range and clamped to it.
    /// </summary>
    private int celebVariation = -1;
    private bool staticCelebrate;

    /// <summary>
    /// When true, the CelebPointReached hold never times out; a celebration with movement still
    /// ends by its own length.
    /// </summary>
    private bool loop;

    public PA_Celebrate(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.Celebrate;        
        isCancellable = true;

        state = State.None;
    }

    public override string GetName()
    {
        return "PA_Celebrate";
    }

    public override string GetDebugName()
    {
        return "PA_Celebrate";
    }

    public void SetStartParams(PlayerLogic followThisPlayer = null, bool staticCelebrate = false, int celebVariation = -1, bool loop = false)
    {
        this.followThisPlayer = followThisPlayer;

        this.staticCelebrate = staticCelebrate;
        this.celebVariation = celebVariation;
        this.loop = loop;
        
        // A null followThisPlayer is what makes this player the scorer.
        playerIsScorer = followThisPlayer == null;

        if (playerIsScorer)
        {
            celebrationPoint = CelebrationPointManager.Instance.GetClosestCelebrationPoint(player.transform.position, player.GetTeamSide());
        }
        else
        {
            // Only the starting target; while running, the teammate re-aims at the followed player
            // every second in OnUpdate.
            celebrationPoint = followThisPlayer.transform.position;
            minDistanceToReachPlayer = Random.Range(3f, 5f);
        }
    }
    
    protected override void OnStart()
    {
        base.OnStart();
        if (!staticCelebrate)
        {
            mover = player.GetMover();
            if (playerIsScorer)
            {
                if (celebVariation == -1)
                {
                    celebVariation = Random.Range(MinScorerDynCelebrationIdx, MaxScorerDynCelebrationIdx+1);
                }
                else
                {
                    // An explicit variation is an offset from the range start: 2 becomes 12, while
                    // 7 becomes 17 and clamps to 14.
                    celebVariation = Mathf.Clamp(
                        celebVariation + MinScorerDynCelebrationIdx, MinScorerDynCelebrationIdx, MaxScorerDynCelebrationIdx);
                }

                state = State.RunningToCelebrationPoint;
                mover.StartMoveEvade(celebrationPoint, playerProps.GetSpeed());
            }
            else
            {
                if (celebVariation == -1)
                {
                    celebVariation = Random.Range(MinDynCelebrationIdx, MaxDynCelebrationIdx+1);
                }
                else
                {
                    // Teammate indices start at 0, so the value is clamped with no offset: 7
                    // clamps to 4.
                    celebVariation = Mathf.Clamp(
                        celebVariation, MinDynCelebrationIdx, MaxDynCelebrationIdx);
                }
                
                state = State.RunningToPlayer;
                mover.StartMoveEvade(followThisPlayer.transform.position, playerProps.GetSpeed());
            }

            // animInfo decides in OnUpdate whether arrival leads into a moving celebration, and
            // for how long.
            animInfo = CelebrationAnims.GetAnimInfo(celebVariation);

            accumTime = 0;

            // StartStaticCelebration is cleared here so that arrival in OnUpdate can set it true.
            playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, false);
            playerAnimator.SetInteger(PlayerAnimatorParameters.Variation, celebVariation);
            playerAnimator.SetTrigger(PlayerAnimatorParameters.Celebrate);
        
            player.FaceAt(GameCamera.Instance.GetCelebrationCamTransform().position);
            player.LookAtBall(false);
        }
        else
        {
            // Static celebrations skip running and go straight to the timed hold; that state reads
            // neither mover nor animInfo.
            state = State.CelebPointReached;
            if (celebVariation == -1)
            {
                celebVariation = Random.Range(MinStaCelebrationIdx, MaxStaCelebrationIdx+1);
            }
            else
            {
                // Same offset scheme as the scorer: 3 becomes 23, and 9 clamps to 25.
                celebVariation = Mathf.Clamp(
                    celebVariation + MinStaCelebrationIdx, MinStaCelebrationIdx, MaxStaCelebrationIdx);
            }

            playerAnimator.SetInteger(PlayerAnimatorParameters.Variation, celebVariation);
            playerAnimator.SetTrigger(PlayerAnimatorParameters.Celebrate);

            if (celebVariation == -1)
            {
                playerAnimator.Play($"Static Celebration {celebVariation}", -1, Random.Range(0f,1f));
            }
        }
        
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (state)
        {
            case State.RunningToCelebrationPoint:
                
                // On arrival the player turns to the celebration camera; a celebration with
                // movement then runs 10 units straight ahead at the animation's speed instead of
                // stopping.
                if (mover.IsFinished())
                {
                    playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, true);
                    player.FaceAt(GameCamera.Instance.GetCelebrationCamTransform().position);
                    accumTime = 0f;
                    playerAnimator.SetBool(PlayerAnimatorParameters.Move, false);
                    if (!animInfo.celebrationWithMovement)
                    {
                        mover.StopMove();
                        state = State.CelebPointReached;
                    }
                    else
                    {
                        mover.StartMoveNoEvade(player.transform.position + player.transform.forward*10,
                            animInfo.movCelebrationSpeed, animInfo.celebrationWithMovementHasFriction);
                        state = State.CelebrationWithMovement;
                    }
                }
                break;
            
            case State.RunningToPlayer:
                accumTime += Time.deltaTime;
                // Re-targets the moving teammate once per second rather than every frame.
                if (accumTime >= 1f)
                {
                    accumTime = 0f;
                    mover.UpdateTargetPoint(followThisPlayer.transform.position, true);
                }

                var distToPlayer = Vector3.Distance(player.Position, followThisPlayer.transform.position);

                // Either coming close enough or the mover finishing counts as arrival, so a
                // teammate stops even while the target keeps moving.
                if (distToPlayer < minDistanceToReachPlayer || mover.IsFinished())
                {
                
                    playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, true);
                    player.FaceAt(GameCamera.Instance.GetCelebrationCamTransform().position);
                    accumTime = 0f;
                    if (!animInfo.celebrationWithMovement)
                    {
                        mover.StopMove();
                        playerAnimator.SetBool(PlayerAnimatorParameters.Move, false);
                        state = State.CelebPointReached;
                    }
                    else
                    {
                        mover.StartMoveNoEvade(player.transform.position + player.transform.forward*10,
                            animInfo.movCelebrationSpeed, animInfo.celebrationWithMovementHasFriction);
                        state = State.CelebrationWithMovement;
                    }
                }
                break;
            
            case State.CelebPointReached:
                accumTime += Time.deltaTime;
                // Holds for 3 s unless loop is set.
                if (!loop && accumTime > 3f)
                {
                    state = State.None;
                    SetActionFinished();
                }
                break;
            
            case State.CelebrationWithMovement:
                accumTime += Time.deltaTime;
                // Moving celebrations end after the animation's own length, whatever loop says.
                if (accumTime > animInfo.movCelebrationLen)
                {
                    mover.StopMove();
                    playerAnimator.SetBool(PlayerAnimatorParameters.Move, false);
                    state = State.None;
                    SetActionFinished();
                }
                break;
            
        }
        
    }

    protected override void OnCancel()
    {
        playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
    }

    public override void OnFinish()
    {
        if (playerIsScorer)
        {
            // Only the scorer's action dispatches EvnGoalCelebrationIsOver; teammates finish
            // without it.
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnGoalCelebrationIsOver.notifier);
        }
        playerAnimator.SetBool(PlayerAnimatorParameters.StartStaticCelebration, false);
        playerAnimator.SetTrigger(PlayerAnimatorParameters.FinishAnim);
    }
}
