using UnityEngine;

/// <summary>
/// Ground-plane offset from one player to another, kept with its length.
/// </summary>
public class PlayerDeltaDistance
{
    private readonly Vector3 delta;
    private readonly float length;

    public PlayerDeltaDistance(Vector3 from, Vector3 to)
    {
        delta = new Vector3(to.x - from.x, 0f, to.z - from.z);
        length = delta.magnitude;
    }
}
