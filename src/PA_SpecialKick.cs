/*
 * Runs a scripted special shot in three stages. SetStartParams resets the action, may add random
 * offset to a strong shot's target, starts the per-kind effects and animation, and predicts the
 * launch velocity from a point at kick height. OnStart then turns the player along that velocity,
 * and OnUpdate waits a per-kind delay before handing the shot to MatchManager. After about 0.1
 * seconds more it clears the ball's shooter and finishes. SetStartParams must come before Start,
 * since OnStart and the shot itself use the velocity and prediction it stores.
 */
using UnityEngine;

public class PA_SpecialKick : PlayerAction
{
    public const string Id = "PlayerSpecialKick";

    enum State
    {
        None,
        KickAnim,
        Kick
    }

    /// <summary>
    /// None before OnStart and after the end, KickAnim while waiting for the strike, and Kick for
    /// the short stretch after it.
    /// </summary>
    private State state;
    private float accumTime;
    private Vector3 velocity;
    private float forceNorm;
    private float magnusSpeedNormalized;
    /// <summary>
    /// Filled by the prediction in SetStartParams; its end position and time are passed on when the
    /// ball is struck.
    /// </summary>
    private BallPredictInfo predictInfo;
    private SpecialAction specialAction;
    private SuperKickType kickType;
    /// <summary>
    /// Seconds of animation before the ball is struck; set per kind in SetValuesFromKickType.
    /// </summary>
    private float timeToKick;
    /// <summary>
    /// Height of the launch point used for the velocity prediction.
    /// </summary>
    private float kickPosY;

    public PA_SpecialKick(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.SpecialKick;
        isCancellable = false;
    }

    public override string GetName()
    {
        return PA_SpecialKick.Id;
    }

    public void SetStartParams(Vector3 targetPos, float forceNorm, float magnusSpeedNormalized, SuperKickType kickType = SuperKickType.IceShootChilena, SpecialAction specialAction = null)
    {
        // Marks the base action as finished, so Update does nothing until Start is called again.
        Reset();

        this.magnusSpeedNormalized = magnusSpeedNormalized;
        this.forceNorm = forceNorm;
        this.kickType = kickType;
        this.specialAction = specialAction;

        // Only shots with forceNorm above 0.7 get jitter: x moves by -1 to 1 and y by 0 to 5. For
        // example, a target of (10, 2, 30) could become (10.6, 5.1, 30).
        if (forceNorm > 0.7f)
        {
            targetPos = new Vector3(targetPos.x + RandomTable.GetRandom(-1f, 1f), targetPos.y + RandomTable.GetRandom(0, 5f), targetPos.z);
        }

        // The effects and the animator trigger fire here, before Start. This call also sets
        // kickPosY, which the prediction on the next line needs.
        SetValuesFromKickType();

        Vector3 pos = player.Position;
        // The launch point keeps the player's x and z but uses kickPosY for height. The shoot
        // force comes from the player's props at forceNorm.
        if (BallPredict.PredictShootVelocity(new Vector3(pos.x, kickPosY, player.Position.z), targetPos, player.GetProps().GetShootForce(forceNorm), magnusSpeedNormalized, 5f, out predictInfo))
        {
            velocity = predictInfo.velocity;
        } else
        {
            // Fallback when prediction fails. The offset to the target is not normalised, so speed
            // grows with distance: a target 20 units away gives 20 times GetShootForce(0.1).
            velocity = (targetPos - player.Position) * playerProps.GetShootForce(0.1f);
        }

        velocity = new Vector3(velocity.x, velocity.y, velocity.z);
        state = State.None;
    }

    protected override void OnStart()
    {
        base.OnStart();

        state = State.KickAnim;
        accumTime = 0.0f;

        // Turns the player along the horizontal direction of the planned shot, measured from the
        // transform position.
        player.FaceAt(player.transform.position + velocity);
                       
    }

    private void SetValuesFromKickType()
    {

        Debug.LogFormat("KickType: {0}", kickType);
        // No default case, so a kind that isn't listed leaves timeToKick and kickPosY at the
        // values they held before.
        switch (kickType)
        {
            case SuperKickType.IceShootChilena:
                MonoBehaviorSingleton<Ball>.Instance.ActivateFX(BallFX.Ice);
                player.ActivateFX(PlayerFX.IceAreaEffect);
                // The variation integer, 1 to 6 across these cases, picks which animation the
                // shared "superkick" trigger plays.
                playerAnimator.SetInteger("variation", 1);
                playerAnimator.SetTrigger("superkick");
                
                // For this kind the ball is struck 1.3 seconds after Start. Every case uses a
                // launch height of 4.37.
                timeToKick = 1.3f;
                kickPosY = 4.37f;
                break;
            case SuperKickType.Tornado:
                MonoBehaviorSingleton<Ball>.Instance.ActivateFX(BallFX.Electricty);
                player.ActivateFX(PlayerFX.Tornado);
                playerAnimator.SetInteger("variation", 2);
                playerAnimator.SetTrigger("superkick");
                timeToKick = 1.4f;
                kickPosY = 4.37f;
                break;
            case SuperKickType.FireShootScorpion:
                MonoBehaviorSingleton<Ball>.Instance.ActivateFX(BallFX.FireBall);
                player.ActivateFX(PlayerFX.FireAreaEffect);
                playerAnimator.SetInteger("variation", 3);
                playerAnimator.SetTrigger("superkick");
                timeToKick = 1.5f;
                kickPosY = 4.37f;
                break;
            case SuperKickType.KillerShootKarateKid:
                MonoBehaviorSingleton<Ball>.Instance.ActivateFX(BallFX.Plasma);
                player.ActivateFX(PlayerFX.FireAreaEffect);
                playerAnimator.SetInteger("variation", 4);
                playerAnimator.SetTrigger("superkick");
                timeToKick = 1.7f;
                kickPosY = 4.37f;
                break;
            case SuperKickType.PoisonShootScissor:
                MonoBehaviorSingleton<Ball>.Instance.ActivateFX(BallFX.BlueFire);
                player.ActivateFX(PlayerFX.Poison);
                playerAnimator.SetInteger("variation", 5);
                playerAnimator.SetTrigger("superkick");
                timeToKick = 1.6f;
                kickPosY = 4.37f;
                break;
            case SuperKickType.ThunderSuperHead:
                MonoBehaviorSingleton<Ball>.Instance.ActivateFX(BallFX.BlueFire);
                player.ActivateFX(PlayerFX.FireAreaEffect);
                playerAnimator.SetInteger("variation", 6);
                playerAnimator.SetTrigger("superkick");
                timeToKick = 1.6f;
                kickPosY = 4.37f;
                break;

        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        switch (state)
        {
            case State.KickAnim:
                accumTime += Time.deltaTime;
                // Strict comparison: with timeToKick 1.3, the strike happens on the first frame
                // where the summed delta exceeds 1.3.
                if (accumTime > timeToKick)
                {
                    MonoBehaviorSingleton<AudioManager>.Instance.PlaySound(SoundsNames.SND_BALL_KICK);

                    // The ball's flight comes from MatchManager using the precomputed velocity,
                    // end point and time, not a new prediction.
                    MonoBehaviorSingleton<MatchManager>.Instance.SetShootToGoal(player, velocity, predictInfo.endPosition, predictInfo.time, forceNorm, magnusSpeedNormalized, specialAction);
                    // Restarts the timer so the Kick stage measures its own 0.1 seconds.
                    accumTime = 0f;
                    state = State.Kick;
                }
                break;
            case State.Kick:
                accumTime += Time.deltaTime;
                if (accumTime > 0.1f)
                {
                    // Clears the shooter before finishing; setting state to None keeps this from
                    // running twice.
                    MonoBehaviorSingleton<Ball>.Instance.ClearShooter();
                    state = State.None;
                    SetActionFinished();
                }
                break;
        }

    }

}
