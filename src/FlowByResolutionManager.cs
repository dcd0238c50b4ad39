using UnityEngine;

/// <summary>
/// Picks how screens initialise: game mode on a landscape screen, UI flow mode on a portrait one.
/// </summary>
public class FlowByResolutionManager : Singleton<FlowByResolutionManager>
{
    public bool IsUIFlowMode { get; private set; }

    public void SetFlow()
    {
        IsUIFlowMode = Screen.height > Screen.width;
    }
}
