/// <summary>
/// Screen class that holds only its GUI name, "SelectBallScreen".
/// </summary>
public class SelectBallScreen : LordUIScreen
{
    public static string GUIName = "SelectBallScreen";
}
