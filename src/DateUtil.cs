/// <summary>
/// Countdown text formats.
/// </summary>
public static class DateUtil
{
    /// <summary>
    /// HH:MM:SS, or MM:SS under an hour; negative seconds show as 00:00.
    /// </summary>
    public static string FormatTimeHMSCountdown(int seconds)
    {
        if (seconds < 0)
            seconds = 0;
        int h = seconds / 3600;
        int m = (seconds % 3600) / 60;
        int s = seconds % 60;
        if (h > 0)
            return string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
        return string.Format("{0:00}:{1:00}", m, s);
    }

    /// <summary>
    /// The two largest units: "2d 5h", "5h 3m", "3m 20s", "20s".
    /// </summary>
    public static string FormatTimeToSmallDHMS(int seconds)
    {
        if (seconds < 0)
            seconds = 0;
        int d = seconds / DateTimeConstants.SECS_PER_DAY;
        int h = (seconds % DateTimeConstants.SECS_PER_DAY) / 3600;
        int m = (seconds % 3600) / 60;
        int s = seconds % 60;
        if (d > 0)
            return string.Format("{0}d {1}h", d, h);
        if (h > 0)
            return string.Format("{0}h {1}m", h, m);
        if (m > 0)
            return string.Format("{0}m {1}s", m, s);
        return string.Format("{0}s", s);
    }
}
