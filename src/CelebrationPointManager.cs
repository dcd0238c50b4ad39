using UnityEngine;

/// <summary>
/// Spots a scorer runs to: the manager's child transforms. A team celebrates in the half it
/// attacks (Team1 at -z, Team2 at +z); with no spot there, in that half's nearest corner.
/// </summary>
public class CelebrationPointManager : MonoBehaviorSingleton<CelebrationPointManager>
{
    public Vector3 GetClosestCelebrationPoint(Vector3 pos, TeamSide ts)
    {
        float attackSign = ts == TeamSide.Team1 ? -1f : 1f;
        Vector3 best = Vector3.zero;
        float bestDist = float.MaxValue;
        foreach (Transform t in GetComponentsInChildren<Transform>())
        {
            if (t == transform || t.position.z * attackSign < 0f)
            {
                continue;
            }
            float d = Vector3Ex.DistanceXZ(pos, t.position);
            if (d < bestDist)
            {
                bestDist = d;
                best = t.position;
            }
        }
        if (bestDist < float.MaxValue)
        {
            return best;
        }
        Field field = Field.Instance;
        float x = (pos.x < 0f ? -1f : 1f) * (field.GetWidth() / 2f - 3f);
        float z = attackSign * (field.GetLength() / 2f - 3f);
        return new Vector3(x, 0f, z);
    }
}
