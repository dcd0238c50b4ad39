/*
 * Defines a game event whose constructor sets the inherited name to NAME and stores the given
 * dialog id.
 */
using UnityEngine;

public class EvnDialogEnded : GameEvent
{
    public const string NAME = "EvnDialogEnded";

    public string dialogId;
    
    public EvnDialogEnded(string dialogId)
    {

        name = NAME;
        this.dialogId = dialogId;
    }
}
