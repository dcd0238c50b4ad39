using UnityEngine;

/// <summary>
/// A kit being edited: shirt pattern and colours, shorts and socks.
/// </summary>
[System.Serializable]
public struct KitData
{
    public int pattern;
    public Color color1;
    public Color color2;
    public Color shortColor;
    public Color socksColor;
}
