/*
 * Animates the object's uniform local scale toward a target over SCALE_TIME seconds of unscaled
 * time, so pausing the game does not stop it. ScaleUp or ScaleDown picks a target and restarts the
 * clock, and subclasses hear of the finish through ScaleAnimationEnded.
 */
using UnityEngine;

public class ScaleEffect : MonoBehaviour
{
    private const float MAX_SCALE = 1.3f;
    private const float SCALE_TIME = 0.3f;

    private float currentTime;
    private bool mustScale;
    private float scaleFrom = 1;
    private float scaleTo = 1;
    /// <summary>
    /// Multiplies both targets, and is read only by the next ScaleUp or ScaleDown; with 2, up aims
    /// at 2.6 and down at 2.
    /// </summary>
    private float scaleModifier = 1;
    private float currentScale = 1;

    public virtual void ScaleUp()
    {
        // Starting from the present scale avoids a jump when the direction is reversed
        // mid-animation.
        scaleFrom = currentScale;
        scaleTo = MAX_SCALE * scaleModifier;
        currentTime = 0;
        mustScale = true;
    }

    public virtual void ScaleDown()
    {
        scaleFrom = currentScale;
        scaleTo = 1 * scaleModifier;
        currentTime = 0;
        mustScale = true;
    }
    
    private void ScaleUpdate(float dt)
    {
        currentTime += dt;
        float factor = currentTime / SCALE_TIME;

        currentScale = Mathf.Lerp(scaleFrom, scaleTo, factor);
        transform.localScale = Vector3.one * currentScale;
        
        if (factor >= 1)
        {
            transform.localScale = Vector3.one * scaleTo;
            mustScale = false;
            ScaleAnimationEnded();
        }
    }

    private void Update()
    {
        if (mustScale)
        {
            ScaleUpdate(Time.unscaledDeltaTime);
        }
    }

    public void SetScaleModifier(float modifier)
    {
        scaleModifier = modifier;
    }

    protected virtual void ScaleAnimationEnded()
    {
    }
}
