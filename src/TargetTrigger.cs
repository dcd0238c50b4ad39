using UnityEngine;

/// <summary>
/// A kick-to-targets target: the first time a round's ball passes through it (within radius in
/// the goal plane, crossing its z), it tells KickToTargetsManager; Reset re-arms it.
/// </summary>
public class TargetTrigger : MonoBehaviour
{
    public float radius = 1.2f;

    private bool triggered;
    private float lastBallZ = float.NaN;

    public void Reset()
    {
        triggered = false;
        lastBallZ = float.NaN;
    }

    void Update()
    {
        if (triggered || !Ball.IsAvailable())
        {
            return;
        }
        Vector3 ball = Ball.Instance.Position;
        Vector3 pos = transform.position;
        bool crossed = !float.IsNaN(lastBallZ) && (lastBallZ - pos.z) * (ball.z - pos.z) <= 0f && lastBallZ != ball.z;
        lastBallZ = ball.z;
        if (crossed && new Vector2(ball.x - pos.x, ball.y - pos.y).magnitude < radius)
        {
            triggered = true;
            MonoBehaviorSingleton<KickToTargetsManager>.Instance.HitTarget();
        }
    }
}
