using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Palette of skin colours. Each button picks the palette colour of the same index; the
/// callback gets the index (to reopen the picker at the same swatch) and the colour.
/// </summary>
public class PopupSkinColorPicker : MonoBehaviorSingleton<PopupSkinColorPicker>
{
    public Color[] colors = new Color[]
    {
        new Color(1.00f, 0.87f, 0.77f),
        new Color(0.90f, 0.72f, 0.58f),
        new Color(0.72f, 0.52f, 0.38f),
        new Color(0.45f, 0.30f, 0.20f),
    };

    public Button[] colorButtons;
    public Image selector;

    private PopupSkinColorPickerOnClose onClose;

    protected override void Initialize()
    {
        for (int i = 0; i < colorButtons.Length; i++)
        {
            int idx = i;
            colorButtons[i].onClick.AddListener(() => OnColorSelected(idx));
        }
    }

    public void Show(int colorIdx, PopupSkinColorPickerOnClose onClose)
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
