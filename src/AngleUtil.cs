/// <summary>
/// Angles in degrees.
/// </summary>
public static class AngleUtil
{
    /// <summary>
    /// The same angle within -180..180.
    /// </summary>
    public static float Normalize(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
            angle -= 360f;
        else if (angle < -180f)
            angle += 360f;
        return angle;
    }
}
