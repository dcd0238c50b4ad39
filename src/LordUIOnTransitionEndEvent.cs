/// <summary>
/// Told to TransitionEndEvent listeners when a transition's intro or outro ends.
/// </summary>
public class LordUIOnTransitionEndEvent
{
    public LordUITransition transition;
    public bool intro;

    public LordUIOnTransitionEndEvent(LordUITransition transition, bool intro)
    {
        this.transition = transition;
        this.intro = intro;
    }
}
