/// <summary>
/// Formation starting position types; only KickOff (0) is declared.
/// </summary>
public enum FormationStartingPositionType
{
    KickOff
}
