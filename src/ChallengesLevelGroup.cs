/*
 * Singleton holding a level number text; its Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChallengesLevelGroup : MonoBehaviorSingleton<ChallengesLevelGroup>
{
    public LordUITextMeshPro levelNumText;

    void Start()
    {
    }
}
