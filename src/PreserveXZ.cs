/*
 * Keeps the x and z from Awake while y swings as sin(realtime × verticalSpeed) × amplitude around
 * zero.
 */
using UnityEngine;

public class PreserveXZ : MonoBehaviour
{
    private Vector3 tempPosition;
    public float verticalSpeed;
    public float amplitude;

    void Awake()
    {
        tempPosition = transform.position;
    }

    void Update()
    {
        tempPosition.y = Mathf.Sin(Time.realtimeSinceStartup * verticalSpeed) * amplitude;
        transform.position = tempPosition;
    }
}
