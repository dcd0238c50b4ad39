/*
 * Grows this object uniformly from initialScale to finalScale over transitionTime seconds once
 * StartTransition is called; Update advances it each frame and Reset puts it back at the start
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleTransition : MonoBehaviour {

    public float transitionTime;
    public float initialScale = 0.1f;
    public float finalScale = 0.6f;

    private float currentTime = 0f;
    private bool transitionOn = false;

    /// <summary>
    /// Starts the current transition (initial scale to final scale).
    /// </summary>
    public void StartTransition()
    {
        transitionOn = true;
    }

    /// <summary>
    /// Resets the transition to the initial state.
    /// </summary>
    public void Reset()
    {
        SetProgress(0);
        //Reset state
        currentTime = 0;
        transitionOn = false;
        transform.localScale = Vector3.one * initialScale;
    }

    public void Update ()
    {
        if (!transitionOn)
            return;

        // Unscaled time keeps the transition moving even while Time.timeScale is slowed or zero.
        currentTime += Time.unscaledDeltaTime;

        SetProgress(currentTime / transitionTime);
    }

    void SetProgress(float progress)
    {
        // Lerp clamps progress to the 0 to 1 range; for example, with transitionTime 2 and the
        // default scales, progress 0.5 after 1 second gives a scale of 0.35.
        transform.localScale = Vector3.one * Mathf.Lerp(initialScale, finalScale, progress);
        if (progress >= 1)
            transitionOn = false;
    }

    void StopTransition()
    {
        transitionOn = false;
        gameObject.SetActive(false);
    }
}
