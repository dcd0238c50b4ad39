using UnityEngine;

/// <summary>
/// An area of a screen that the tutorial points out: shown while highlighted, as it was after
/// Restore.
/// </summary>
public class HighlightedArea : MonoBehaviour
{
    bool wasActive;
    bool highlighted;

    public void Highlight()
    {
        if (!highlighted)
            wasActive = gameObject.activeSelf;
        highlighted = true;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public void Restore()
    {
        if (highlighted)
            gameObject.SetActive(wasActive);
        highlighted = false;
    }
}
