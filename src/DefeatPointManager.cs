using UnityEngine;

/// <summary>
/// Spots the beaten players walk to: one of the manager's child transforms at random, or a point
/// on the halfway line when it has none.
/// </summary>
public class DefeatPointManager : MonoBehaviorSingleton<DefeatPointManager>
{
    public Vector3 GetDefeatPoint()
    {
        Transform[] all = GetComponentsInChildren<Transform>();
        if (all.Length > 1)
        {
            return all[Random.Range(1, all.Length)].position;
        }
        float halfW = Field.Instance.GetWidth() / 2f;
        return new Vector3(Random.Range(-halfW * 0.5f, halfW * 0.5f), 0f, 0f);
    }
}
