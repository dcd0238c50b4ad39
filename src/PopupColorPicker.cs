/*
 * Color picker popup with one slider per channel and a preview image. Show stores the callback and
 * loads the color into the sliders; any slider change rebuilds the preview from all three; OK
 * hides and passes the slider color back, Cancel only hides.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public delegate void PopupColorPickerOnOK(Color selectedColor);

public delegate void PopupHairColorPickerOnClose(int colorIdx, Color selectedColor);

public delegate void PopupEyeColorPickerOnClose(int colorIdx, Color selectedColor);

public delegate void PopupSkinColorPickerOnClose(int colorIdx, Color selectedColor);

/// <summary>
/// Free colour picker of the developer editors: red, green and blue sliders with a preview; OK hands
/// the colour to the callback given to Show.
/// </summary>
public class PopupColorPicker : MonoBehaviorSingleton<PopupColorPicker>
{
    public Slider redSlider;
    public Slider greenSlider;
    public Slider blueSlider;
    public Image preview;
    public Button okButton;
    public Button cancelButton;

    /// <summary>
    /// Set by the latest Show; each Show replaces it, and it stays set after hiding.
    /// </summary>
    private PopupColorPickerOnOK onOK;

    protected override void Initialize()
    {
        redSlider.onValueChanged.AddListener(OnSliderChanged);
        greenSlider.onValueChanged.AddListener(OnSliderChanged);
        blueSlider.onValueChanged.AddListener(OnSliderChanged);
        okButton.onClick.AddListener(OnOK);
        cancelButton.onClick.AddListener(Hide);
    }

    public void Show(Color color, PopupColorPickerOnOK onOK)
    {
        this.onOK = onOK;
        gameObject.SetActive(true);

        // Each assignment that changes a slider fires OnSliderChanged, so the preview updates
        // channel by channel before the full color, alpha included, is applied below.
        redSlider.value = color.r;
        greenSlider.value = color.g;
        blueSlider.value = color.b;
        preview.color = color;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnSliderChanged(float value)
    {
        // The three-argument Color constructor fixes alpha at 1, whatever alpha was passed to
        // Show.
        preview.color = new Color(redSlider.value, greenSlider.value, blueSlider.value);
    }

    void OnOK()
    {
        // Hides before calling back, so a callback that opens the picker again is not hidden
        // afterwards.
        Hide();

        if (onOK != null)
            onOK(new Color(redSlider.value, greenSlider.value, blueSlider.value));
    }
}
