using UnityEngine;

/// <summary>
/// A screen: on each show InitCommon runs, then InitGameMode or InitUIFlowMode (as the
/// FlowByResolutionManager chose), then OnShowTransitionsEnd; OnAboutToBeHidden runs before it hides.
/// </summary>
public class LordUIScreen : LordUI
{
    protected LordUIScreenParameters lordUIScreenParameters;

    /// <summary>
    /// The GUI this screen is the root of.
    /// </summary>
    protected LordUI lordUI { get { return this; } }

    protected virtual void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    public override void OnShow(LordUIScreenParameters parameters)
    {
        lordUIScreenParameters = parameters;
        InitCommon();
        if (Singleton<FlowByResolutionManager>.Instance.IsUIFlowMode)
            InitUIFlowMode();
        else
            InitGameMode();
        OnShowTransitionsEnd(false);
    }

    public override void OnHide()
    {
        OnAboutToBeHidden();
    }

    protected virtual void InitCommon()
    {
    }

    protected virtual void InitGameMode()
    {
    }

    protected virtual void InitUIFlowMode()
    {
    }

    protected virtual void OnShowTransitionsEnd(bool refresh)
    {
    }

    protected virtual void OnAboutToBeHidden()
    {
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Hides this screen.
    /// </summary>
    public virtual void Close()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(guiKey);
    }
}
