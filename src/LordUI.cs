using UnityEngine;

/// <summary>
/// Root component of a GUI that LordUIManager shows and hides by its GUI name.
/// </summary>
public class LordUI : MonoBehaviour
{
    /// <summary>
    /// The name the manager knows this GUI by.
    /// </summary>
    [HideInInspector]
    public string guiKey;

    /// <summary>
    /// When set, hiding the GUI destroys it, so the next show builds it afresh from its prefab.
    /// </summary>
    [HideInInspector]
    public bool DestroyOnHide;

    /// <summary>
    /// The GUI's panels, the first one holding its content.
    /// </summary>
    public GameObject[] Panels;

    /// <summary>
    /// Called by the manager each time the GUI is shown, after it is activated.
    /// </summary>
    public virtual void OnShow(LordUIScreenParameters parameters)
    {
    }

    /// <summary>
    /// Called by the manager just before the GUI is deactivated.
    /// </summary>
    public virtual void OnHide()
    {
    }
}
