using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Developer popup showing the two textures of the current emblem: the small one (shape and
/// pattern only) and the full one.
/// </summary>
public class PopupEmblemShowTextures : MonoBehaviorSingleton<PopupEmblemShowTextures>
{
    public RawImage miniEmblemImage;
    public RawImage fullEmblemImage;
    public Button closeButton;

    protected override void Initialize()
    {
        closeButton.onClick.AddListener(Hide);
    }

    public void Show(Texture2D miniEmblem, Texture2D fullEmblem)
    {
        gameObject.SetActive(true);
        miniEmblemImage.texture = miniEmblem;
        fullEmblemImage.texture = fullEmblem;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
