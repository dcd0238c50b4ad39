using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Palette of hair colours (also used for beards and eyebrows). Each button picks the palette colour of the same index; the
/// callback gets the index (to reopen the picker at the same swatch) and the colour.
/// </summary>
public class PopupHairColorPicker : MonoBehaviorSingleton<PopupHairColorPicker>
{
    public Color[] colors = new Color[]
    {
        new Color(0.08f, 0.06f, 0.05f),
        new Color(0.25f, 0.15f, 0.08f),
        new Color(0.45f, 0.28f, 0.14f),
        new Color(0.85f, 0.70f, 0.40f),
        new Color(0.65f, 0.25f, 0.10f),
        new Color(0.60f, 0.60f, 0.60f),
    };

    public Button[] colorButtons;
    public Image selector;

    private PopupHairColorPickerOnClose onClose;

    protected override void Initialize()
    {
        for (int i = 0; i < colorButtons.Length; i++)
        {
            int idx = i;
            colorButtons[i].onClick.AddListener(() => OnColorSelected(idx));
        }
    }

    public void Show(int colorIdx, PopupHairColorPickerOnClose onClose)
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
