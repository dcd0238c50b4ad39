using System;
using UnityEngine;

/// <summary>
/// Curve strength and placement of a curved label for one character count.
/// </summary>
[Serializable]
public struct LabelCurveConfig
{
    public Vector2 anchoredPosition;
    public float curveScale;
}
