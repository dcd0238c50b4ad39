using System;
using UnityEngine.UI;

/// <summary>
/// Picks the quality and position filters (bit masks) of a player list; Apply hands them to the
/// caller of Show and closes.
/// </summary>
public class FiltersScreen : LordUIScreen
{
    public static string GUIName = "FiltersScreen";

    public Button applyButton;
    public Button closeButton;

    public ulong qualityFilters;
    public ulong positionsFilters;

    Action<ulong, ulong> onApply;

    public static void Show(ulong quality, ulong positions, Action<ulong, ulong> onApply)
    {
        LordUI gui = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GUIName);
        FiltersScreen screen = gui.GetComponent<FiltersScreen>();
        screen.qualityFilters = quality;
        screen.positionsFilters = positions;
        screen.onApply = onApply;
    }

    protected override void OnAwake()
    {
        applyButton.onClick.AddListener(Apply);
        closeButton.onClick.AddListener(Close);
    }

    void Apply()
    {
        Close();
        if (onApply != null)
            onApply(qualityFilters, positionsFilters);
    }
}
