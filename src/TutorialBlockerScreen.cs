using UnityEngine;

/// <summary>
/// Blocks touches outside the highlighted objects during menu tutorials and shows the arrow that
/// points at what to touch.
/// </summary>
public class TutorialBlockerScreen : MonoBehaviorSingleton<TutorialBlockerScreen>
{
    public GameObject blocker;
    public GameObject arrow;

    public void ToggleBlocker(bool value)
    {
        if (blocker != null)
            blocker.SetActive(value);
    }

    /// <summary>
    /// Places the arrow at the target's position plus offset, turned by angle degrees.
    /// </summary>
    public void ShowArrow(Vector3 targetPosition, Vector3 offset, float angle)
    {
        ShowArrow(transform, targetPosition, offset, angle);
    }

    /// <summary>
    /// Same, with the arrow under parent (a popup's panel), so it shows above that popup.
    /// </summary>
    public void ShowArrow(Transform parent, Vector3 targetPosition, Vector3 offset, float angle)
    {
        if (arrow == null)
            return;
        arrow.transform.SetParent(parent, false);
        arrow.transform.position = targetPosition;
        arrow.transform.localPosition += offset;
        arrow.transform.localRotation = Quaternion.Euler(0, 0, angle);
        arrow.SetActive(true);
    }

    public void HideArrow()
    {
        if (arrow != null)
            arrow.SetActive(false);
    }
}
