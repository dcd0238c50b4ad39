using UnityEngine;

/// <summary>
/// Easing curves taking (time, change, begin, duration); past the duration they give begin + change.
/// </summary>
public static class MathUtils
{
    public static float ExpEaseOut(float t, float c, float b, float d)
    {
        if (t >= d)
            return b + c;
        return c * (-Mathf.Pow(2, -10 * t / d) + 1) + b;
    }

    public static float EaseOutElastic(float t, float c, float b, float d)
    {
        if (t <= 0)
            return b;
        if (t >= d)
            return b + c;
        t /= d;
        float p = d * 0.3f;
        float s = p / 4;
        return c * Mathf.Pow(2, -10 * t) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p) + c + b;
    }
}
