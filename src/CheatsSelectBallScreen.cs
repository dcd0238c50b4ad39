/// <summary>
/// Cheat screen whose only member is the name it opens under.
/// </summary>
public class CheatsSelectBallScreen : LordUIScreen
{
    public static string GUIName = "CHEATS_SelectBallScreen";
}
