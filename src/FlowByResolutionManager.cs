using UnityEngine;

/// <summary>
/// Picks how screens initialise: game mode on the game's portrait screen, UI flow mode on a
/// landscape one.
/// </summary>
public class FlowByResolutionManager : Singleton<FlowByResolutionManager>
{
    public bool IsUIFlowMode { get; private set; }

    public void SetFlow()
    {
        IsUIFlowMode = Screen.width > Screen.height;
    }
}
