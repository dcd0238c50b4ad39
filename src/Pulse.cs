using UnityEngine;

/// <summary>
/// Beats the object's scale up to maxScale and back over pulseTime seconds of unscaled time;
/// StartPulse plays one beat (or keeps beating with loop), EndPulse stops at the rest scale.
/// </summary>
public class Pulse : MonoBehaviour
{
    public float maxScale = 1.2f;
    public float pulseTime = 0.4f;
    public bool loop;

    float currentTime;
    bool pulsing;
    Vector3 restScale = Vector3.one;

    public void StartPulse()
    {
        if (!pulsing)
            restScale = transform.localScale;
        currentTime = 0;
        pulsing = true;
    }

    public void EndPulse()
    {
        if (pulsing)
            transform.localScale = restScale;
        pulsing = false;
    }

    public bool IsNotScaling()
    {
        return !pulsing;
    }

    void Update()
    {
        if (!pulsing)
            return;
        currentTime += Time.unscaledDeltaTime;
        float factor = Mathf.Clamp01(currentTime / pulseTime);
        // Up in the first half, down in the second.
        float scale = Mathf.Lerp(1, maxScale, 1 - Mathf.Abs(factor * 2 - 1));
        transform.localScale = restScale * scale;
        if (factor >= 1)
        {
            if (loop)
                currentTime = 0;
            else
                EndPulse();
        }
    }
}
