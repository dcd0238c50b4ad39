using UnityEngine;

/// <summary>
/// The fall animations by the side the player was hit from: a stumble keeps the player on their
/// feet; the other fall types take them to the floor, a hard fall further and faster. Variations
/// are numbered front 0-2, side 3-5, back 6-8; each type picks between two of its side's.
/// </summary>
public static class FallDownAnims
{
    public static FallDownAnimInfo GetRandomAnimInfo(TackleAngle angle, FallDownType fallDownType)
    {
        int baseVar = angle == TackleAngle.Front ? 0 : (angle == TackleAngle.Side ? 3 : 6);
        switch (fallDownType)
        {
            case FallDownType.Stumble:
                return new FallDownAnimInfo(baseVar, 0.5f, 2f, false, 0.6f, 0.3f);
            case FallDownType.FallDownHard:
                return new FallDownAnimInfo(baseVar + 2, 2.5f, 6f, true, 1.0f, 1.0f);
            default:
                return new FallDownAnimInfo(baseVar + Random.Range(1, 3), 1.5f, 4f, true, 0.8f, 0.8f);
        }
    }
}
