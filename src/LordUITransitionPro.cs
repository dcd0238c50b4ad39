/// <summary>
/// A LordUITransition that drives the LordUITransitionCustomTweens on its object and can be set to
/// the first frame of its intro or outro.
/// </summary>
public class LordUITransitionPro : LordUITransition
{
    LordUITransitionCustomTween[] Tweens
    {
        get { return GetComponents<LordUITransitionCustomTween>(); }
    }

    /// <summary>
    /// Puts the element as at the start of the intro.
    /// </summary>
    public void SetIntroStartProperties()
    {
        SetIntroInitialFrame();
    }

    public void SetIntroInitialFrame()
    {
        playingIntro = true;
        currentTime = 0;
        OnProgress(0);
    }

    public void SetOutroInitialFrame()
    {
        playingIntro = false;
        currentTime = 0;
        OnProgress(0);
    }

    protected override void Play(bool intro)
    {
        base.Play(intro);
        foreach (LordUITransitionCustomTween t in Tweens)
        {
            t.OnTransitionStart();
            t.OnTweenStart();
        }
    }

    protected override void OnProgress(float normalizedTime)
    {
        foreach (LordUITransitionCustomTween t in Tweens)
            t.OnUpdate(normalizedTime);
    }

    protected override void OnEnd()
    {
        foreach (LordUITransitionCustomTween t in Tweens)
        {
            t.OnTweenEnd();
            t.OnTransitionEnd();
        }
    }
}
