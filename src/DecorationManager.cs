using UnityEngine;

/// <summary>
/// The stadium's dressing for each tournament location: one child object per location index,
/// only the chosen one shown.
/// </summary>
public class DecorationManager : MonoBehaviorSingleton<DecorationManager>
{
    public void ChangeDecoration(int locationIdx)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == locationIdx);
        }
    }
}
