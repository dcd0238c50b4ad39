using UnityEngine;

/// <summary>
/// A predicted kick: the launch velocity, where the ball will be and how long it takes.
/// </summary>
public struct BallPredictInfo
{
    public Vector3 velocity;
    public Vector3 endPosition;
    public float time;
}
