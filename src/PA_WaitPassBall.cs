/*
 * Waits for a pass to arrive and gives the ball to this player. OnStart records the ball's
 * position and distance and subscribes to ball owner changes. Each frame the player faces the ball
 * and takes it if it has moved farther away, or if it is within 2 units and nearly still. Any
 * owner change that leaves the ball with a player also ends the wait. The listener is removed on
 * both finish and cancel.
 */
using UnityEngine;
public class PA_WaitPassBall : PlayerAction
{
    enum State
    {
        None,
        Wait,
        RunToBall
    }
    
    /// <summary>
    /// The ball position from the previous frame, used to measure how far the ball moved since
    /// then.
    /// </summary>
    Vector3 lastBallPos;
    /// <summary>
    /// Changes only when the distance grows, so until then it holds the starting distance.
    /// </summary>
    float lastDistanceToMe;

    public PA_WaitPassBall(PlayerLogic player) : base(player)
    {
        actionType = PlayerActionType.WaitPassBall;
        isCancellable = true;
    }

    public override string GetName()
    {
        return "WaitPassBall";
    }

    public override string GetDebugName()
    {
        return "WaitPassBall";
    }

    public void SetStartParams(PlayerLogic passFrom)
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
        lastBallPos = MonoBehaviorSingleton<Ball>.Instance.Position;
        lastDistanceToMe = Vector3.Distance(player.Position, MonoBehaviorSingleton<Ball>.Instance.Position);
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnBallChangeOwner", OnBallChangeOwner, "PA_WaitPassBall");
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        player.FaceAtBall();
        //distance
        float dist = Vector3.Distance(player.Position, MonoBehaviorSingleton<Ball>.Instance.Position);
        
        // Any increase counts. For example, a start of 12 and a next frame of 12.3 teleports the
        // ball to the player and makes the player the owner, with no run.
        if (dist > lastDistanceToMe)
        {
            lastDistanceToMe = dist;
            Debug.Log("Cannot get the ball. Run to it");
            //Ball in the player position
            MonoBehaviorSingleton<Ball>.Instance.SetPosition(player.Position);

            MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player);
            SetActionFinished();
        }
        
        // This check also runs in a frame where the first branch already finished; the base class
        // then ignores the repeated SetActionFinished.
        float distBallBallLastPosition = Vector3.Distance(lastBallPos, MonoBehaviorSingleton<Ball>.Instance.Position);
        lastBallPos = MonoBehaviorSingleton<Ball>.Instance.Position;
        // For example, a ball 1.5 units away that moved 0.05 since the last frame is taken.
        if (dist < 2.0f && distBallBallLastPosition < 0.1f)
        {
            //Ball in the player position
            MonoBehaviorSingleton<Ball>.Instance.SetPosition(player.Position);
            MonoBehaviorSingleton<Ball>.Instance.SetPlayerOwner(player);
            SetActionFinished();
        }
        
        
    }

    /// <summary>
    /// Both branches finish, so any owner ends the wait. A null owner keeps it going.
    /// </summary>
    public void OnBallChangeOwner(System.Object sender, GameEvent e)
    {    
        PlayerLogic owner = MonoBehaviorSingleton<Ball>.Instance.GetBallPlayerOwner();
        if (player == owner)
        {
            SetActionFinished();
        }
        else if (owner != null)
        {
            SetActionFinished();
        }
    }

    /// <summary>
    /// The listener is removed on finish and on cancel.
    /// </summary>
    public override void OnFinish()
    {
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnBallChangeOwner", OnBallChangeOwner, "PA_WaitPassBall");
    }

    protected override void OnCancel()
    {
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnBallChangeOwner", OnBallChangeOwner, "PA_WaitPassBall");
    }



}
