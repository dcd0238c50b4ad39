/// <summary>
/// USER edits the player's own emblem; DEVS adds the load, save and export popups. The names are
/// also the layouts of the editor screen.
/// </summary>
public enum EmblemEditorMode
{
    USER,
    DEVS
}
