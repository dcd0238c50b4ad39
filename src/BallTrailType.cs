/// <summary>
/// Trail kinds; BallTrail.SetTrailType turns on only the trails entry whose index equals the value.
/// </summary>
public enum BallTrailType
{
    Normal
}
