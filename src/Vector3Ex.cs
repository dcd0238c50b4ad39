using UnityEngine;

public static class Vector3Ex
{
    /// <summary>
    /// Distance on the ground plane, ignoring height.
    /// </summary>
    public static float DistanceXZ(this Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dz = a.z - b.z;
        return Mathf.Sqrt(dx * dx + dz * dz);
    }

    /// <summary>
    /// v turned counterclockwise by angle degrees in the XZ plane (x towards z); y is kept.
    /// </summary>
    public static Vector3 RotateVector(this Vector3 v, float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(rad);
        float sin = Mathf.Sin(rad);
        return new Vector3(v.x * cos - v.z * sin, v.y, v.x * sin + v.z * cos);
    }

    /// <summary>
    /// Same turn as RotateVector: angle degrees over the XZ plane.
    /// </summary>
    public static Vector3 RotateXZ(this Vector3 v, float angle)
    {
        return RotateVector(v, angle);
    }
}
