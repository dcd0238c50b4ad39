/*
 * Keeps a player stunned for a set time. SetStartParams stores the duration. OnStart spawns the
 * team's stun effect above the player, stops ball tracking and sets the animator flag. OnUpdate
 * finishes once the time has passed. Both finishing and cancelling go through ExitAction, which
 * destroys the effect and restores tracking and animation.
 */
using UnityEngine;

public class PA_Stunned : PlayerAction
{
    public const string Id = "Stunned";

    float accumTime;
    float maxTime;

    GameObject currentEffect;

    public PA_Stunned(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.Stunned;
        isCancellable = false;
    }

    public override string GetName()
    {
        return PA_Stunned.Id;
    }

    public void SetStartParams(float time)
    {
        maxTime = time;
    }

    protected override void OnStart()
    {
        base.OnStart();

        accumTime = 0f;

        // The effect is parented to the player 1.8 units up, so it follows the player until
        // ExitAction destroys it.
        currentEffect = GameObject.Instantiate(player.GetTeam().GetStunnedEffectPrefabRef());
        currentEffect.transform.SetParent(player.transform);
        currentEffect.transform.localPosition = new Vector3(0, 1.8f, 0);

        player.LookAtBall(false);
        playerAnimator.SetBool("stunned", true);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        accumTime += Time.deltaTime;
        // Strict comparison, so a duration of 0 ends on the first update with a positive frame
        // time.
        if (accumTime > maxTime)
        {
            SetActionFinished();
        }
    }

    protected override void OnCancel()
    {
        ExitAction();
    }

    public override void OnFinish()
    {
        ExitAction();
    }

    void ExitAction()
    {
        GameObject.Destroy(currentEffect);
        playerAnimator.SetBool("stunned", false);
        player.LookAtBall(true);
    }

}
