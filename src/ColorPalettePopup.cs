using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Palette popup of the player editor (hair, eye and skin colours). Each button picks the palette
/// colour of the same index; the closing callback gets the index (to reopen the picker at the same
/// swatch) and the colour.
/// </summary>
public abstract class ColorPalettePopup<T> : MonoBehaviorSingleton<T> where T : ColorPalettePopup<T>
{
    public Color[] colors;

    public Button[] colorButtons;
    public Image selector;

    protected override void Initialize()
    {
        for (int i = 0; i < colorButtons.Length; i++)
        {
            int idx = i;
            colorButtons[i].onClick.AddListener(() => OnColorSelected(idx));
        }
    }

    protected void Open(int colorIdx)
    {
        gameObject.SetActive(true);

        if (colorIdx >= 0 && colorIdx < colorButtons.Length)
            selector.transform.position = colorButtons[colorIdx].transform.position;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public Color GetColorFromIdx(int colorIdx)
    {
        return colors[colorIdx];
    }

    public Color GetColorRandom()
    {
        return colors[Random.Range(0, colors.Length)];
    }

    protected abstract void OnClose(int colorIdx, Color selectedColor);

    void OnColorSelected(int colorIdx)
    {
        Hide();
        OnClose(colorIdx, colors[colorIdx]);
    }
}
