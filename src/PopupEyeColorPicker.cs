using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Palette of eye colours. Each button picks the palette colour of the same index; the
/// callback gets the index (to reopen the picker at the same swatch) and the colour.
/// </summary>
public class PopupEyeColorPicker : MonoBehaviorSingleton<PopupEyeColorPicker>
{
    public Color[] colors = new Color[]
    {
        new Color(0.30f, 0.18f, 0.08f),
        new Color(0.20f, 0.40f, 0.75f),
        new Color(0.25f, 0.50f, 0.25f),
        new Color(0.45f, 0.45f, 0.50f),
    };

    public Button[] colorButtons;
    public Image selector;

    private PopupEyeColorPickerOnClose onClose;

    protected override void Initialize()
    {
        for (int i = 0; i < colorButtons.Length; i++)
        {
            int idx = i;
            colorButtons[i].onClick.AddListener(() => OnColorSelected(idx));
        }
    }

    public void Show(int colorIdx, PopupEyeColorPickerOnClose onClose)
    {
        this.onClose = onClose;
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

    void OnColorSelected(int colorIdx)
    {
        Hide();

        if (onClose != null)
            onClose(colorIdx, colors[colorIdx]);
    }
}
