/*
 * Shows a startup gift title screen by name through the UI manager. Show stores the title in a
 * static field before activation so that InitCommon can read it. Closing asks the gift manager for
 * the next prize and hides the screen.
 */
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class StartupGiftMessage : LordUIScreen
{
    public static string GUIName = "StartupGiftMessage";

    public LordUITextMeshPro titleText;
    public LordUIButton closeButton;

    private static string titleMessage;

    public static void Show(string titleMsg)
    {
        // Must be set before ActivateGUI, since InitCommon reads this static field when the screen
        // starts.
        titleMessage = titleMsg;
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GUIName);
    }

    protected override void InitCommon()
    { 
        titleText.SetTags(titleMessage);
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    private void OnCloseButtonClick()
    {
        // The next prize is requested before this screen is hidden.
        MonoBehaviorSingleton<StartUpGiftsManager>.Instance.ShowNextPrize();
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
    }
}
