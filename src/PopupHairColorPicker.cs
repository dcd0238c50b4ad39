/*
 * Six hair colours on the shared palette popup: Show keeps the caller's callback and opens at the
 * given index, and OnClose hands the chosen index and colour back to it.
 */
using UnityEngine;

/// <summary>
/// Palette of hair colours (also used for beards and eyebrows).
/// </summary>
public class PopupHairColorPicker : ColorPalettePopup<PopupHairColorPicker>
{
    private PopupHairColorPickerOnClose onClose;

    public PopupHairColorPicker()
    {
        // Indices passed to Show and back to the callback are positions in this array, so
        // reordering it changes what an index names.
        colors = new Color[]
        {
            new Color(0.08f, 0.06f, 0.05f),
            new Color(0.25f, 0.15f, 0.08f),
            new Color(0.45f, 0.28f, 0.14f),
            new Color(0.85f, 0.70f, 0.40f),
            new Color(0.65f, 0.25f, 0.10f),
            new Color(0.60f, 0.60f, 0.60f),
        };
    }

    public void Show(int colorIdx, PopupHairColorPickerOnClose onClose)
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
