using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The replay overlay: Basic shows only the replay banner (a tap skips the replay); Controls adds
/// the playback slider and buttons.
/// </summary>
public class ReplayUI : MonoBehaviorSingleton<ReplayUI>
{
    public enum ReplayUIMode
    {
        Basic,
        Controls
    }

    public GameObject basicPanel;
    public GameObject controlsPanel;
    public Slider slider;

    private ReplayUIMode mode = ReplayUIMode.Basic;

    public ReplayUIMode GetReplayUIMode()
    {
        return mode;
    }

    public void ShowBasic()
    {
        mode = ReplayUIMode.Basic;
        gameObject.SetActive(true);
        if (basicPanel != null)
        {
            basicPanel.SetActive(true);
        }
        if (controlsPanel != null)
        {
            controlsPanel.SetActive(false);
        }
    }
}
