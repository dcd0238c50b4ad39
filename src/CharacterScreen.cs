using UnityEngine.UI;

/// <summary>
/// The screen of one of the user's players: its details, its quality stars, its condition and the
/// upgrade panel.
/// </summary>
public class CharacterScreen : LordUIScreen
{
    public static string GUIName = "CharacterScreen";

    public CharacterInfoPanel infoPanel;
    public LordUILayout starsLayout;
    public UpgradeCharacterPanel upgradePanel;
    public PlayerStatusPanel statusPanel;
    public Button closeButton;

    /// <summary>
    /// Opens over the current screen with the player's data.
    /// </summary>
    public static void Show(PlayerDataProps playerData)
    {
        LordUI gui = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GUIName);
        gui.GetComponent<CharacterScreen>().SetPlayer(new PlayerProps(playerData));
    }

    protected override void OnAwake()
    {
        closeButton.onClick.AddListener(OnCloseClicked);
    }

    void SetPlayer(PlayerProps playerProps)
    {
        infoPanel.RefreshPlayerData(playerProps);
        starsLayout.LoadFromLayout(playerProps.progressData.quality.ToString());
        statusPanel.InitValues(playerProps);
        upgradePanel.OnUpgrade = infoPanel.RefreshPlayerData;
        upgradePanel.Init(playerProps);
    }

    void OnCloseClicked()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClose");
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
    }

    protected override void OnAboutToBeHidden()
    {
        upgradePanel.ReturnPoolObjects();
    }
}
