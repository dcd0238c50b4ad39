/// <summary>
/// Counts time given by Update up to a duration: Finished once reached, NormalizedTime 0..1.
/// Reset() starts again with the same duration, Reset(duration) with a new one.
/// </summary>
public class CounterTimer
{
    float duration;
    float elapsed;

    public CounterTimer()
    {
    }

    public CounterTimer(float duration)
    {
        this.duration = duration;
    }

    public void Update(float dt)
    {
        elapsed += dt;
        if (elapsed > duration)
            elapsed = duration;
    }

    public void Reset()
    {
        elapsed = 0;
    }

    public void Reset(float duration)
    {
        this.duration = duration;
        elapsed = 0;
    }

    public bool Finished
    {
        get { return elapsed >= duration; }
    }

    public float NormalizedTime
    {
        get { return duration > 0 ? elapsed / duration : 1f; }
    }
}
