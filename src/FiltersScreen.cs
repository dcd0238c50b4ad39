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
    /// <summary>
    /// Toggle i switches bit i: the quality or the position (player type) of that value.
    /// </summary>
    public Toggle[] qualityToggles;
    public Toggle[] positionToggles;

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
        SetToggles(screen.qualityToggles, quality);
        SetToggles(screen.positionToggles, positions);
    }

    static void SetToggles(Toggle[] toggles, ulong mask)
    {
        for (int i = 0; i < toggles.Length; i++)
            toggles[i].isOn = ((mask >> i) & 1) == 1;
    }

    static ulong GetMask(Toggle[] toggles)
    {
        ulong mask = 0;
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
                mask |= 1UL << i;
        }
        return mask;
    }

    protected override void OnAwake()
    {
        applyButton.onClick.AddListener(Apply);
        closeButton.onClick.AddListener(Close);
    }

    void Apply()
    {
        qualityFilters = GetMask(qualityToggles);
        positionsFilters = GetMask(positionToggles);
        Close();
        if (onApply != null)
            onApply(qualityFilters, positionsFilters);
    }
}
