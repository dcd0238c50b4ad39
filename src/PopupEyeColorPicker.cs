/*
 * Show stores the close callback and opens the base palette at an index, and the base's close hook
 * forwards the chosen index and colour to it.
 */
using UnityEngine;

/// <summary>
/// Palette of eye colours.
/// </summary>
public class PopupEyeColorPicker : ColorPalettePopup<PopupEyeColorPicker>
{
    /// <summary>
    /// Replaced by each Show, so only the latest caller hears the result.
    /// </summary>
    private PopupEyeColorPickerOnClose onClose;

    public PopupEyeColorPicker()
    {
        colors = new Color[]
        {
            new Color(0.30f, 0.18f, 0.08f),
            new Color(0.20f, 0.40f, 0.75f),
            new Color(0.25f, 0.50f, 0.25f),
            new Color(0.45f, 0.45f, 0.50f),
        };
    }

    public void Show(int colorIdx, PopupEyeColorPickerOnClose onClose)
    {
        this.onClose = onClose;
        Open(colorIdx);
    }

    protected override void OnClose(int colorIdx, Color selectedColor)
    {
        if (onClose != null)
            onClose(colorIdx, selectedColor);
    }
}
