using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of a group (the LordUITabs under the same parent): clicking its button shows its
/// content and hides the other tabs'. OnShowCallback and OnHideCallback hear each change.
/// </summary>
public class LordUITab : MonoBehaviour
{
    public delegate void TabCallback(LordUITab tab);

    public Button button;
    public GameObject content;

    public TabCallback OnShowCallback;
    public TabCallback OnHideCallback;

    public bool IsActive { get; private set; }

    void Awake()
    {
        if (button != null)
            button.onClick.AddListener(Show);
    }

    public void Show()
    {
        if (transform.parent != null)
        {
            foreach (LordUITab other in transform.parent.GetComponentsInChildren<LordUITab>(true))
            {
                if (other != this && other.transform.parent == transform.parent)
                    other.Hide();
            }
        }
        if (content != null)
            content.SetActive(true);
        if (IsActive)
            return;
        IsActive = true;
        if (OnShowCallback != null)
            OnShowCallback(this);
    }

    public void Hide()
    {
        if (content != null)
            content.SetActive(false);
        if (!IsActive)
            return;
        IsActive = false;
        if (OnHideCallback != null)
            OnHideCallback(this);
    }
}
