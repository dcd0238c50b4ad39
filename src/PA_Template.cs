/*
 * Minimal PlayerAction with no behaviour of its own: it returns fixed names, takes no start
 * parameters, and its start and update only call the base class.
 */
using UnityEngine;

public class PA_Template : PlayerAction
{
    enum State
    {
        None
    }

    public PA_Template(PlayerLogic player) : base(player)
    {

    }

    public override string GetName()
    {
        return "PlayerActionEmpty";
    }

    public override string GetDebugName()
    {
        return "PlayerActionEmpty";
    }

    public void SetStartParams()
    {

    }
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

}
