/// <summary>
/// Holds the popups of the player editor, all hidden when the editor starts.
/// </summary>
public class PlayerEditorPopupManager : MonoBehaviorSingleton<PlayerEditorPopupManager>
{
    public PopupColorPicker ColorPicker;
    public PopupHairColorPicker HairColorPicker;
    public PopupEyeColorPicker EyeColorPicker;
    public PopupSkinColorPicker SkinColorPicker;
    public PopupLoading Loading;
    public PopupPlayerList PlayerList;
    public PlayerEditorMenu EditorMenu;

    void Start()
    {
        ColorPicker.Hide();
        HairColorPicker.Hide();
        EyeColorPicker.Hide();
        SkinColorPicker.Hide();
        Loading.Hide();
        PlayerList.Hide();
    }
}
