/*
 * Roadmap entry whose look is switched by loading a named layout.
 */
using UnityEngine;

public class MatchRoadmapItem : MonoBehaviour
{ 

    public LordUILayout layout;

    public void SetLayout(string layoutName)
    {
        layout.LoadFromLayout(layoutName);
    }
}
