using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named looks of one element: LoadFromLayout shows the direct child named after the layout and
/// hides the children named after the other layouts.
/// </summary>
public class LordUILayout : MonoBehaviour
{
    public List<string> layouts = new List<string>();

    public string CurrentLayout { get; private set; }

    public void LoadFromLayout(string layoutName)
    {
        CurrentLayout = layoutName;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name == layoutName)
                child.gameObject.SetActive(true);
            else if (layouts.Contains(child.name))
                child.gameObject.SetActive(false);
        }
    }
}
