/*
 * Waits a set number of seconds, optionally turning toward the ball each frame, then finishes.
 * Cancelling adds no extra cleanup.
 */
using UnityEngine;
public class PA_WaitTime : PlayerAction
{
    public const string Id = "WaitTime";

    private float timeToWait;
    float accumTime;
    bool lookAtBall;

    public PA_WaitTime(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.WaitTime;
        isCancellable = true;
    }

    public override string GetName()
    {
        return PA_WaitTime.Id;
    }

    /// <summary>
    /// Ball facing is on unless the caller passes false.
    /// </summary>
    public void SetStartParams(float ttw, bool lookBall = true)
    {
        this.timeToWait = ttw;
        this.lookAtBall = lookBall;
    }

    protected override void OnStart()
    {
        accumTime = 0f;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (lookAtBall)
        {
            player.FaceAtBall();
        }

        accumTime += Time.deltaTime;
        // Strict comparison, so a wait of 0 ends on the first update with a positive frame time.
        if (accumTime > timeToWait)
        {
            SetActionFinished();
        }
    }

    protected override void OnCancel()
    {

    }


}
