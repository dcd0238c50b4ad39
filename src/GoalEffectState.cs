/// <summary>
/// Goal effect state: NotActive (0, the default) or Active (1).
/// </summary>
public enum GoalEffectState
{
    NotActive,
    Active
}
