using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen stick shown where the user pressed to run; its colour tells sprinting from
/// running.
/// </summary>
public class GamepadUI : MonoBehaviorSingleton<GamepadUI>
{
    public RectTransform pad;
    public Image padImage;
    public Color normalColor = Color.white;
    public Color sprintColor = Color.yellow;

    public void ShowAtScreenPos(Vector2 screenPos)
    {
        gameObject.SetActive(true);
        if (pad != null)
        {
            pad.position = new Vector3(screenPos.x, screenPos.y, 0f);
        }
        SetColorNormal();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetColorNormal()
    {
        if (padImage != null)
        {
            padImage.color = normalColor;
        }
    }

    public void SetColorSprint()
    {
        if (padImage != null)
        {
            padImage.color = sprintColor;
        }
    }
}
