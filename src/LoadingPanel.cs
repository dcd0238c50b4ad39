using UnityEngine;

/// <summary>
/// A singleton that shows or hides one panel, which starts hidden once Start runs.
/// </summary>
public class LoadingPanel : MonoBehaviorSingleton<LoadingPanel> {

    public GameObject panel;

    void Start()
    {
        Hide();
    }

    public void Show()
    {
        panel.SetActive(true);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
