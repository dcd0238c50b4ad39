using UnityEngine;

/// <summary>
/// Where each digit 0-9 sits in the shirt numbers texture. Digits are laid on their side in one
/// column (the shirt area of the body texture is turned), so a two-digit number stacks two rects
/// and their heights add up.
/// </summary>
public static class ShirtNumberInfo
{
    public static readonly Rect[] rectValues = new Rect[]
    {
        new Rect(0, 0, 40, 24),
        new Rect(0, 24, 40, 16),
        new Rect(0, 40, 40, 24),
        new Rect(0, 64, 40, 24),
        new Rect(0, 88, 40, 24),
        new Rect(0, 112, 40, 24),
        new Rect(0, 136, 40, 24),
        new Rect(0, 160, 40, 24),
        new Rect(0, 184, 40, 24),
        new Rect(0, 208, 40, 24),
    };
}
