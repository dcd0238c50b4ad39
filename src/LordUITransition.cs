using UnityEngine;

/// <summary>
/// A timed intro or outro of a UI element, run on unscaled time: TransitionEndEvent is raised when
/// it ends.
/// </summary>
public class LordUITransition : MonoBehaviour
{
    public delegate void OnTransitionEndEvent(LordUIOnTransitionEndEvent evt);

    public float introDuration = 0.3f;
    public float outroDuration = 0.3f;

    /// <summary>
    /// Its intro is the screen's own: LordUIManager plays it each time the GUI is shown. The
    /// others are started by their screens.
    /// </summary>
    public bool introOnShow;

    public event OnTransitionEndEvent TransitionEndEvent;

    protected bool playing;
    protected bool playingIntro;
    protected float currentTime;

    protected float Duration
    {
        get { return playingIntro ? introDuration : outroDuration; }
    }

    void OnEnable()
    {
        if (introOnShow)
            StartIntroTransition();
    }

    public virtual void StartIntroTransition()
    {
        Play(true);
    }

    public virtual void StartOutroTransition()
    {
        Play(false);
    }

    protected virtual void Play(bool intro)
    {
        playingIntro = intro;
        currentTime = 0;
        playing = true;
    }

    /// <summary>
    /// Stops where it is, without raising the end event.
    /// </summary>
    public void StopTransition()
    {
        playing = false;
    }

    /// <summary>
    /// Back to the start, stopped.
    /// </summary>
    public virtual void Reset()
    {
        playing = false;
        currentTime = 0;
    }

    protected virtual void OnProgress(float normalizedTime)
    {
    }

    protected virtual void OnEnd()
    {
    }

    void Update()
    {
        if (!playing)
            return;
        currentTime += Time.unscaledDeltaTime;
        float duration = Duration;
        float t = duration > 0 ? Mathf.Clamp01(currentTime / duration) : 1f;
        OnProgress(t);
        if (t >= 1f)
        {
            playing = false;
            OnEnd();
            if (TransitionEndEvent != null)
                TransitionEndEvent(new LordUIOnTransitionEndEvent(this, playingIntro));
        }
    }
}
