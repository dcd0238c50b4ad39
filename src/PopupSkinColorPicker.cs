/*
 * Four skin colours on the shared palette popup, used like the hair picker: Show keeps the
 * callback and opens at an index, and OnClose hands the pick back.
 */
using UnityEngine;

/// <summary>
/// Palette of skin colours.
/// </summary>
public class PopupSkinColorPicker : ColorPalettePopup<PopupSkinColorPicker>
{
    private PopupSkinColorPickerOnClose onClose;

    public PopupSkinColorPicker()
    {
        colors = new Color[]
        {
            new Color(1.00f, 0.87f, 0.77f),
            new Color(0.90f, 0.72f, 0.58f),
            new Color(0.72f, 0.52f, 0.38f),
            new Color(0.45f, 0.30f, 0.20f),
        };
    }

    public void Show(int colorIdx, PopupSkinColorPickerOnClose onClose)
    {
        this.onClose = onClose;
        Open(colorIdx);
    }

    protected override void OnClose(int colorIdx, Color selectedColor)
    {
        // With no callback the choice is dropped, and each Show replaces the callback of the one
        // before.
        if (onClose != null)
            onClose(colorIdx, selectedColor);
    }
}
