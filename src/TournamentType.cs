/// <summary>
/// Tournament formats: cup or league.
/// </summary>
public enum TournamentType
{
    CUP,
    LEAGUE
}
