/*
 * Game event that sets its name to NAME and carries a dialog id, stored as passed.
 */
using UnityEngine;

public class EvnDialogStarted : GameEvent
{
    public const string NAME = "EvnDialogStarted";

    public string dialogId;
    
    public EvnDialogStarted(string dialogId)
    {

        name = NAME;
        this.dialogId = dialogId;
    }
}
