/// <summary>
/// The screen of one of the user's players: its details, its quality stars and the upgrade panel.
/// </summary>
public class CharacterScreen : LordUIScreen
{
    public static string GUIName = "CharacterScreen";

    public CharacterInfoPanel infoPanel;
    public LordUILayout starsLayout;
    public UpgradeCharacterPanel upgradePanel;
}
