/*
 * Moves this transform in a straight line from its position to a target over 0.5 / 1.5, about 0.33
 * s of unscaled time. MoveToPosition records both ends and restarts the clock, and Update steps
 * the movement until it arrives.
 */
using UnityEngine;

public class TranslateEffect : MonoBehaviour
{
    private const float MOVEMENT_TIME = 0.5f;
    private const float MOVEMENT_SPEED = 1.5f;

    private float currentTime;
    private bool moving;

    Vector3 destinationPos = Vector3.zero;
    Vector3 originPos = Vector3.zero;

    public void MoveToPosition(Vector3 pos)
    {
        // Starts from the current position, so a new call during a move continues from where the
        // object is.
        originPos = transform.position;
        destinationPos = pos;
        moving = true;
        currentTime = 0f;
    }

    void UpdateMovement()
    {
        currentTime += Time.unscaledDeltaTime * MOVEMENT_SPEED;
        float normalizedTime = currentTime / MOVEMENT_TIME;
        transform.position = Vector3.Lerp(originPos, destinationPos, normalizedTime);
        if (normalizedTime >= 1f)
        {
            // Snaps to the destination so the last step leaves no gap.
            transform.position = destinationPos;
            moving = false;
        }
    }

    void Update()
    {
        if (moving)
        {
            UpdateMovement();
        }
    }
}
