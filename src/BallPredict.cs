using UnityEngine;

/// <summary>
/// Works out kicks under the ball's flight model: gravity plus a constant sideways Magnus push,
/// p(t) = p0 + v t + a t^2 / 2, the same model Ball integrates, so a ball launched with the
/// predicted velocity reaches the end position at the predicted time.
/// </summary>
public static class BallPredict
{
    public const float Gravity = 9.81f;
    /// <summary>
    /// Sideways acceleration at full spin (magnusSpeedNormalized 1 or -1).
    /// </summary>
    public const float MagnusAcceleration = 8f;

    /// <summary>
    /// The constant acceleration of a ball kicked along horizontalDir with the given spin. Positive
    /// spin curls the ball to the right of its direction.
    /// </summary>
    public static Vector3 GetAcceleration(Vector3 horizontalDir, float magnusSpeedNormalized)
    {
        Vector3 dir = new Vector3(horizontalDir.x, 0f, horizontalDir.z).normalized;
        Vector3 side = Vector3.Cross(Vector3.up, dir);
        return Vector3.down * Gravity + side * (MagnusAcceleration * magnusSpeedNormalized);
    }

    /// <summary>
    /// Finds the launch velocity of speed `force` that takes the ball from `from` to `to`, on the
    /// quickest (flattest) path no longer than maxTime. False when the ball cannot get there that
    /// fast; info is then left at its defaults.
    /// </summary>
    public static bool PredictShootVelocity(Vector3 from, Vector3 to, float force, float magnusSpeedNormalized, float maxTime, out BallPredictInfo info)
    {
        info = new BallPredictInfo();
        Vector3 delta = to - from;
        Vector3 acc = GetAcceleration(delta, magnusSpeedNormalized);

        // The speed needed over time T, |delta/T - acc*T/2|, falls from infinity to a minimum and
        // then rises; the first T where it drops to force is the flattest shot.
        const int steps = 200;
        float prevT = 0f;
        for (int i = 1; i <= steps; i++)
        {
            float t = maxTime * i / steps;
            if (SpeedFor(delta, acc, t) <= force)
            {
                float lo = prevT, hi = t;
                for (int k = 0; k < 30; k++)
                {
                    float mid = (lo + hi) / 2f;
                    if (mid > 0f && SpeedFor(delta, acc, mid) <= force)
                    {
                        hi = mid;
                    }
                    else
                    {
                        lo = mid;
                    }
                }
                info.time = hi;
                info.velocity = delta / hi - acc * (hi / 2f);
                info.endPosition = to;
                return true;
            }
            prevT = t;
        }
        return false;
    }

    private static float SpeedFor(Vector3 delta, Vector3 acc, float t)
    {
        return (delta / t - acc * (t / 2f)).magnitude;
    }

    /// <summary>
    /// Where a ball at pos with velocity vel and acceleration acc is after t seconds.
    /// </summary>
    public static Vector3 PositionAt(Vector3 pos, Vector3 vel, Vector3 acc, float t)
    {
        return pos + vel * t + acc * (t * t / 2f);
    }
}
