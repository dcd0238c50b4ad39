using UnityEngine;

/// <summary>
/// log10 of 54, the highest absolute level, so Log10(absLevel) / log54 runs from 0 to 1.
/// </summary>
public static class PlayerConstants
{
    public static readonly float log54 = Mathf.Log10(54f);
}
