/// <summary>
/// Popup that only shows or hides its own game object.
/// </summary>
public class TeamEditorExportPopup : MonoBehaviorSingleton<TeamEditorExportPopup>
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
