using UnityEngine;

/// <summary>
/// The marker over the player the tutorial refers to.
/// </summary>
public class PlayerReferenceUI : MonoBehaviorSingleton<PlayerReferenceUI>
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
