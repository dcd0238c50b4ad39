using UnityEngine;

/// <summary>
/// Moves the object up and down around its start position on a sine wave while enabled.
/// </summary>
public class UIMoveOnSin : MonoBehaviour
{
    public float amplitude = 5f;
    public float frequency = 1f;

    Vector3 startPosition;
    float time;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {
        time += Time.unscaledDeltaTime;
        transform.localPosition = startPosition + Vector3.up * (amplitude * Mathf.Sin(time * frequency * 2 * Mathf.PI));
    }
}
