using UnityEngine;

/// <summary>
/// Event data tool: shows one of its panels (child objects named after them) and hides the rest.
/// </summary>
public class EventChallengesPanelsSwap : MonoBehaviour
{
    public GameObject[] panels;

    public void ShowPanel(string panelName)
    {
        foreach (GameObject panel in panels)
            panel.SetActive(panel.name == panelName);
    }
}
