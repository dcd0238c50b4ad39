using UnityEngine;

/// <summary>
/// Lifts the object above the tutorial blocker while highlighted (last among its siblings),
/// and puts it back where it was on Restore.
/// </summary>
public class HighlightedObject : MonoBehaviour
{
    int siblingIndex = -1;

    public virtual void Highlight()
    {
        if (siblingIndex < 0)
            siblingIndex = transform.GetSiblingIndex();
        transform.SetAsLastSibling();
    }

    public virtual void Restore()
    {
        if (siblingIndex >= 0)
            transform.SetSiblingIndex(siblingIndex);
        siblingIndex = -1;
    }
}
