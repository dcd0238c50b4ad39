using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shirt pattern buttons of the team editor. Picking a pattern stores it in the kit being edited
/// and dresses the preview player in it, tinted with the kit's two shirt colours.
/// </summary>
public class PatternSelector : MonoBehaviorSingleton<PatternSelector>
{
    public static int currentPattern;

    public Button[] patternButtons;
    public Image selector;

    protected override void Initialize()
    {
        for (int i = 0; i < patternButtons.Length; i++)
        {
            int pattern = i;
            patternButtons[i].onClick.AddListener(() => SelectPattern(pattern));
        }
    }

    public void SelectPattern(int pattern)
    {
        currentPattern = pattern;

        KitData kit = TeamEditor.Instance.GetCurrentKitData();
        kit.pattern = pattern;
        TeamEditor.Instance.UpdateKitData(kit);

        bool isGK = TeamEditor.Instance.ShirtMode == ShirtMode.GK_SHIRT;
        Texture tex = TextureUtil.ColorizeMultiply(
            PlayerPartsFactory.Instance.GetShirtTexture(pattern, isGK),
            ColorSelector.Instance.shirtColor1Image.color,
            ColorSelector.Instance.shirtColor2Image.color);
        PlayerPartsFactory.Instance.ApplyTexture(PlayerPartsFactory.Instance.SetShirtTexture(pattern, tex));

        // The marker sits on the picked button.
        if (pattern < patternButtons.Length)
        {
            selector.transform.position = patternButtons[pattern].transform.position;
        }
    }
}
