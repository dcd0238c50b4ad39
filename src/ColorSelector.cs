/*
 * Lets the user recolor four kit parts (two shirt colors, shorts and socks) through a shared color
 * picker popup. Each button opens the picker seeded with its swatch's current color. The picker's
 * callback then updates that swatch, builds a tinted texture and hands it to PlayerPartsFactory,
 * and writes the color into the current kit data through TeamEditor. The shirt callbacks always
 * tint with both shirt swatches and then reselect the current pattern, while shorts and socks tint
 * a single texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSelector : MonoBehaviorSingleton<ColorSelector>
{
    public Image shirtColor1Image;
    public Image shirtColor2Image;
    public Image shortColorImage;
    public Image socksColorImage;
    public Button shirtColor1Button;
    public Button shirtColor2Button;
    public Button shortColorButton;
    public Button socksColorButton;

    private PlayerAssetsLoader playerPartsManager;

    /// <summary>
    /// Listeners are registered once here, and playerPartsManager is cached here, so SetShortColor
    /// and SetSocksColor depend on Initialize having already run.
    /// </summary>
    protected override void Initialize()
    {
        shirtColor1Button.onClick.AddListener(OnClickShirt1);
        shirtColor2Button.onClick.AddListener(OnClickShirt2);
        shortColorButton.onClick.AddListener(OnClickShort);
        socksColorButton.onClick.AddListener(OnClickSocks);
        playerPartsManager = PlayerAssetsLoader.Instance;
    }

    private void OnClickShirt1()
    {
        TeamEditorManager.Instance.popupColorPicker.Show(
            shirtColor1Image.color,
            (selectedColor) =>
            {
                shirtColor1Image.color = selectedColor;
                // The goalkeeper flag picks which shirt texture of the current pattern is fetched
                // as the source to tint.
                bool isGK = TeamEditor.Instance.ShirtMode == ShirtMode.GK_SHIRT;
                // Both swatch colors are passed, and swatch 1 was assigned just above, so the
                // texture uses the newly picked first color together with the unchanged second
                // one.
                Texture t = TextureUtil.ColorizeMultiply(
                    PlayerPartsFactory.Instance.GetShirtTexture(PatternSelector.currentPattern, isGK),
                    shirtColor1Image.color,
                    shirtColor2Image.color
                );
                PlayerPartsFactory.Instance.SetShirtTexture(PatternSelector.currentPattern, t);
                // The current kit is read, only color1 is replaced, and it is passed back through
                // UpdateKitData, so the other kit fields keep their values.
                KitData kit = TeamEditor.Instance.GetCurrentKitData();
                kit.color1 = selectedColor;
                TeamEditor.Instance.UpdateKitData(kit);

                // The pattern that is already current is selected again, after the new texture and
                // kit data are in place.
                PatternSelector.Instance.SelectPattern(PatternSelector.currentPattern);
            }
        );
    }

    private void OnClickShirt2()
    {
        TeamEditorManager.Instance.popupColorPicker.Show(
            shirtColor2Image.color,
            (selectedColor) =>
            {
                // Same flow as the first shirt color, except that swatch 2 and kit.color2 are the
                // ones changed.
                shirtColor2Image.color = selectedColor;
                bool isGK = TeamEditor.Instance.ShirtMode == ShirtMode.GK_SHIRT;
                Texture t = TextureUtil.ColorizeMultiply(
                    PlayerPartsFactory.Instance.GetShirtTexture(PatternSelector.currentPattern, isGK),
                    shirtColor1Image.color,
                    shirtColor2Image.color
                );
                PlayerPartsFactory.Instance.SetShirtTexture(PatternSelector.currentPattern, t);
                KitData kit = TeamEditor.Instance.GetCurrentKitData();
                kit.color2 = selectedColor;
                TeamEditor.Instance.UpdateKitData(kit);

                PatternSelector.Instance.SelectPattern(PatternSelector.currentPattern);
            }
        );
    }

    private void OnClickShort()
    {
        TeamEditorManager.Instance.popupColorPicker.Show(shortColorImage.color, SetShortColor);
    }

    private void OnClickSocks()
    {
        TeamEditorManager.Instance.popupColorPicker.Show(socksColorImage.color, SetSocksColor);
    }

    /// <summary>
    /// Public, so it can be called directly as well as from the picker. Each call tints the
    /// loader's ShortsTexture rather than the last tinted result.
    /// </summary>
    public void SetShortColor(Color color)
    {
        shortColorImage.color = color;
        Texture t = TextureUtil.ColorizeMultiply(playerPartsManager.ShortsTexture, color);
        PlayerPartsFactory.Instance.SetShortsTexture(t);

        KitData kit = TeamEditor.Instance.GetCurrentKitData();
        kit.shortColor = color;
        TeamEditor.Instance.UpdateKitData(kit);
    }

    /// <summary>
    /// Mirrors SetShortColor, using the socks swatch, SocksTexture and kit.socksColor.
    /// </summary>
    public void SetSocksColor(Color color)
    {
        socksColorImage.color = color;
        Texture t = TextureUtil.ColorizeMultiply(playerPartsManager.SocksTexture, color);
        PlayerPartsFactory.Instance.SetSocksTexture(t);

        KitData kit = TeamEditor.Instance.GetCurrentKitData();
        kit.socksColor = color;
        TeamEditor.Instance.UpdateKitData(kit);
    }
}
