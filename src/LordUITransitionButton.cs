/// <summary>
/// A LordUIButton made to run a transition (its transitionName).
/// </summary>
public class LordUITransitionButton : LordUIButton
{
}
