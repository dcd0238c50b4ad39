/// <summary>
/// Whether a match UI effect is NotActive or Active.
/// </summary>
public enum MatchUIEffectState
{
    NotActive,
    Active
}
