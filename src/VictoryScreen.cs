/// <summary>
/// Shown when a match is won; the back key does nothing while it is open.
/// </summary>
public class VictoryScreen : LordUIScreen
{
    public static string GUIName = "VictoryScreen";
}
