using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The emblem editor's toolbox: move, scale, rotate and layer buttons. Each section shows the
/// layout named after it.
/// </summary>
public class EmblemToolbox : MonoBehaviour
{
    public LordUILayout layout;

    public Button scaleUpButton;
    public Button scaleDownButton;
    public Button layerUpButton;
    public Button layerDownButton;

    public void SetLayout(EmblemSections section)
    {
        layout.LoadFromLayout(section.ToString());
    }

    public void ToggleButtons(bool enabled)
    {
        Button[] buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = enabled;
        }
    }
}
