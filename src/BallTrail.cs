using UnityEngine;

/// <summary>
/// The ball's trail; trails holds one trail object per BallTrailType, and only the chosen one is
/// on.
/// </summary>
public class BallTrail : MonoBehaviorSingleton<BallTrail>
{
    public GameObject[] trails;

    public void SetTrailType(BallTrailType type)
    {
        if (trails == null)
        {
            return;
        }
        for (int i = 0; i < trails.Length; i++)
        {
            if (trails[i] != null)
            {
                trails[i].SetActive(i == (int)type);
            }
        }
    }
}
