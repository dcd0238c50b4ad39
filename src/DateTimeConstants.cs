/// <summary>
/// Seconds in one day, 86400, used by DateUtil's countdown formats.
/// </summary>
public static class DateTimeConstants
{
    public const int SECS_PER_DAY = 24 * 60 * 60;
}
