/*
 * Defines the lifecycle shared by every player action, plus a plain parameter bundle. The
 * constructor caches the player's props and animator. Start clears the finished flag and either
 * runs OnStart or finishes at once if validation fails. Update calls OnUpdate only while the
 * action is unfinished. SetActionFinished and Cancel each set the flag, then call OnFinish or
 * OnCancel only when the action wasn't already finished. Reset sets the flag with no callback.
 */
using UnityEngine;

/// <summary>
/// Each constructor assigns every field and leaves the unused ones zero or null.
/// </summary>
public struct PlayerActionParams
{
    public Vector3 targetPos;
    public PlayerLogic targetPlayer;
    public float floatParam;
    public float floatParam2;
    public bool boolParam;

    public PlayerActionParams(Vector3 targetPos)
    {
        this.targetPos = targetPos;
        this.targetPlayer = null;
        this.floatParam = 0f;
        this.floatParam2 = 0f;
        this.boolParam = false;
    }

    public PlayerActionParams(PlayerLogic targetPlayer)
    {
        this.targetPos = Vector3.zero;
        this.targetPlayer = targetPlayer;
        this.floatParam = 0f;
        this.floatParam2 = 0f;
        this.boolParam = false;
    }

    public PlayerActionParams(Vector3 v3Param, float floatParam)
    {
        this.targetPos = v3Param;
        this.targetPlayer = null;
        this.floatParam = floatParam;
        this.floatParam2 = 0f;
        this.boolParam = false;
    }

    public PlayerActionParams(Vector3 v3Param, float floatParam, float floatParam2)
    {
        this.targetPos = v3Param;
        this.targetPlayer = null;
        this.floatParam = floatParam;
        this.floatParam2 = floatParam2;
        this.boolParam = false;
    }


}

public abstract class PlayerAction
{
    protected PlayerActionType actionType;
    protected PlayerLogic player;
    protected PlayerProps playerProps;
    protected Animator playerAnimator;
    protected bool isCancellable;
    protected PlayerActionFinished onActionFinishedCb;
    public abstract string GetName();

    /// <summary>
    /// Starts true, so Update does nothing before the first Start.
    /// </summary>
    private bool actionFinished = true;

    protected PlayerAction(PlayerLogic player)
    {
        this.player = player;
        playerProps = player.GetProps();
        playerAnimator = player.GetAnimator();
    }

    public PlayerActionType GetActionType()
    {
        return actionType;
    }

    public bool IsCancellable()
    {
        return isCancellable;
    }

    public bool IsActionFinished()
    {
        return actionFinished;
    }

    public virtual string GetDebugName()
    {
        return GetName();
    }

    public void Start()
    {
        actionFinished = false;
        // When validation fails, OnFinish still runs even though OnStart never did.
        if (OnValidateParameters())
        {
            OnStart();
        }
        else
        {
            Debug.LogWarningFormat("PlayerAction.ExecuteStart. OnValidateParameters: false");
            SetActionFinished();
        }
    }

    protected virtual void OnStart()
    {
    }

    public virtual void OnFinish()
    {

    }

    protected virtual bool OnValidateParameters()
    {
        return true;
    }

    public void Update()
    {
        if (!actionFinished)
        {
            OnUpdate();
        }
    }

    protected virtual void OnUpdate()
    {
    }

    protected void SetActionFinished()
    {
        // This guard stops OnFinish from running twice when several paths end the action in the
        // same frame.
        if (!actionFinished)
        {
            actionFinished = true;
            OnFinish();
        }
    }

    /// <summary>
    /// Stops the action silently: neither OnFinish nor OnCancel runs.
    /// </summary>
    public void Reset()
    {
        actionFinished = true;
    }

    /// <summary>
    /// Cancel does not check isCancellable itself; that flag is only reported through
    /// IsCancellable.
    /// </summary>
    public void Cancel()
    {
        if (!actionFinished)
        {
            actionFinished = true;
            OnCancel();
        }
    }

    protected virtual void OnCancel()
    {

    }

    public virtual void ParseParams(string parameters)
    {
        
    }

}
