using System.Collections.Generic;

/// <summary>
/// Opens popups (GUIs whose root is a LordUIMsgBox) over the current screens; CurrentPopup is the
/// last one still open. Unless keepOthers, the open popups close (with NONE) first.
/// </summary>
public class LordUIMsgBoxManager : MonoBehaviorSingleton<LordUIMsgBoxManager>
{
    readonly List<LordUIMsgBox> openPopups = new List<LordUIMsgBox>();

    public LordUIMsgBox CurrentPopup
    {
        get { return openPopups.Count > 0 ? openPopups[openPopups.Count - 1] : null; }
    }

    public LordUIMsgBox ShowPopup(string guiName, bool keepOthers)
    {
        return ShowPopup(guiName, null, null, null, null, null, keepOthers);
    }

    public LordUIMsgBox ShowPopup(string guiName, LordUIMsgBox.OnMsgBoxCloseHandler onClose)
    {
        return ShowPopup(guiName, null, null, null, onClose, null, true);
    }

    /// <summary>
    /// buttonTexts, when given, label the yes and no buttons in that order; parameters go to the
    /// popup as to any screen.
    /// </summary>
    public LordUIMsgBox ShowPopup(string guiName, string message = null, string title = null, string[] buttonTexts = null,
        LordUIMsgBox.OnMsgBoxCloseHandler onClose = null, LordUIScreenParameters parameters = null, bool keepOthers = true)
    {
        if (!keepOthers)
        {
            foreach (LordUIMsgBox open in openPopups.ToArray())
                open.Close(MsgBoxResult.NONE);
        }
        LordUIManager uiManager = MonoBehaviorSingleton<LordUIManager>.Instance;
        if (uiManager.IsActive(guiName))
            uiManager.DeactivateGUI(guiName);
        LordUI gui = uiManager.ActivateGUI(guiName, parameters);
        LordUIMsgBox popup = gui as LordUIMsgBox;
        if (popup == null)
            return null;
        popup.Setup(message, title, onClose);
        if (buttonTexts != null)
        {
            if (buttonTexts.Length > 0 && popup.yesButton != null)
                SetButtonText(popup.yesButton, buttonTexts[0]);
            if (buttonTexts.Length > 1 && popup.noButton != null)
                SetButtonText(popup.noButton, buttonTexts[1]);
        }
        openPopups.Remove(popup);
        openPopups.Add(popup);
        return popup;
    }

    static void SetButtonText(UnityEngine.UI.Button button, string text)
    {
        LordUITextMeshPro label = button.GetComponentInChildren<LordUITextMeshPro>();
        if (label != null)
            label.text = text;
    }

    public void OnPopupClosed(LordUIMsgBox popup)
    {
        openPopups.Remove(popup);
    }
}
