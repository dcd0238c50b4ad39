using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup GUI shown by LordUIMsgBoxManager. Its yes button closes it with Yes and its no button
/// with No; the close handler and PopupCloseEvent then hear the result.
/// </summary>
public class LordUIMsgBox : LordUIScreen
{
    public delegate void OnMsgBoxCloseHandler(LordUIMsgBox popup, MsgBoxResult result);

    public LordUITextMeshPro Title;
    public LordUITextMeshPro TextField;
    public Image blocker;
    public Button yesButton;
    public Button noButton;

    public event OnMsgBoxCloseHandler PopupCloseEvent;

    OnMsgBoxCloseHandler closeHandler;

    protected override void OnAwake()
    {
        if (yesButton != null)
            yesButton.onClick.AddListener(() => Close(MsgBoxResult.Yes));
        if (noButton != null)
            noButton.onClick.AddListener(() => Close(MsgBoxResult.No));
    }

    /// <summary>
    /// Fills the texts that are given and keeps the close handler.
    /// </summary>
    public void Setup(string message, string title, OnMsgBoxCloseHandler onClose)
    {
        if (message != null && TextField != null)
            TextField.text = message;
        if (title != null && Title != null)
            Title.text = title;
        closeHandler = onClose;
    }

    public override void Close()
    {
        Close(MsgBoxResult.NONE);
    }

    /// <summary>
    /// Hides the popup and, with notify, tells the close handler and PopupCloseEvent the result.
    /// </summary>
    public void Close(MsgBoxResult result, bool notify = true)
    {
        LordUIMsgBoxManager.Instance.OnPopupClosed(this);
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(guiKey);
        if (!notify)
            return;
        OnMsgBoxCloseHandler handler = closeHandler;
        closeHandler = null;
        if (handler != null)
            handler(this, result);
        if (PopupCloseEvent != null)
            PopupCloseEvent(this, result);
    }
}
