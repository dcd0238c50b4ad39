/// <summary>
/// Two project identifiers; EVLEVIA is 0 and so the default.
/// </summary>
public enum ProjectType
{
    EVLEVIA,
    BUSTY_LEAGUE
}
