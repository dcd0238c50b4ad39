/// <summary>
/// Screen transitions between scenes: the fades run on the CameraFader.
/// </summary>
public class TransitionManager : MonoBehaviorSingleton<TransitionManager>
{
    public void StartTransition(TransitionType type, float time, transitionNotifier onEnd)
    {
        fadeCompleted done = () =>
        {
            if (onEnd != null)
                onEnd();
        };
        if (type == TransitionType.FaderFadeIn)
            MonoBehaviorSingleton<CameraFader>.Instance.FadeIn(time, done);
        else
            MonoBehaviorSingleton<CameraFader>.Instance.FadeOut(time, done);
    }
}
