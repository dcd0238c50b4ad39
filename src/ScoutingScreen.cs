/// <summary>
/// While DisableBackButton is set the back key leaves the screen open.
/// </summary>
public class ScoutingScreen : LordUIScreen
{
    public static string GUIName = "ScoutingScreen";

    public bool DisableBackButton;
}
