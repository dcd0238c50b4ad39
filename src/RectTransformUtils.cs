using UnityEngine;

public static class RectTransformUtils
{
    /// <summary>
    /// True when the world-space rectangles of the two RectTransforms overlap.
    /// </summary>
    public static bool CheckOverlapping(RectTransform a, RectTransform b)
    {
        return WorldRect(a).Overlaps(WorldRect(b));
    }

    static Rect WorldRect(RectTransform rt)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
    }
}
