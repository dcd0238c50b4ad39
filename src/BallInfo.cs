using UnityEngine;

/// <summary>
/// Snapshot of the ball in flight.
/// </summary>
public struct BallInfo
{
    public Vector3 Position;
    public Vector3 velocity;
}
