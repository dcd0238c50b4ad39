using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen for a save conflict with three choice buttons; the static Show and Close methods toggle
/// it by name through the UI manager.
/// </summary>
public class SaveConflictScreen : LordUIScreen
{
    public Button remoteButton;
    public Button localButton;
    public Button latestButton;

    protected override void OnAwake()
    {

    }

    public static void Show()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI("SaveConflictScreen");
    }

    public static void Close()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI("SaveConflictScreen");
    }
}
