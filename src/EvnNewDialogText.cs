/*
 * Same shape as the dialog start and end events: NAME as its name plus a public dialog id.
 */
using UnityEngine;

public class EvnNewDialogText : GameEvent
{
    public const string NAME = "EvnNewDialogText";

    public string dialogId;
    
    public EvnNewDialogText(string dialogId)
    {
        name = NAME;
        this.dialogId = dialogId;
    }
}
