/// <summary>
/// Fade and transition callbacks, and the two fade directions.
/// </summary>
public delegate void fadeCompleted();

public delegate void transitionNotifier();

public enum TransitionType
{
    FaderFadeIn,
    FaderFadeOut
}
