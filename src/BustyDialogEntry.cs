using System.Collections;
using UnityEngine;

/// <summary>
/// One message or cinematic step of a scripted dialog. Entries link to each other through nextId.
/// </summary>
public class BustyDialogEntry : MasterListEntry
{
    #region Busty Dialogs formatting
    public bool skippable;          //current dialog may be skipped
    public string type;             //MESSAGE | CINEMATIC
    public string characters;       //characters on screen
    public string speaker;          //Character which is talking
    public string nextId;           //text id of the next message
    public string background;       //background and date of a new cinematic
    public string scene;            //Path to the screen to load
	public string textId;			//Key in the loc file for the dialog
    public int count;               //# of characters which may see the animation play
    #endregion

    #region parser healpers
    /// <summary>
    /// Missing fields leave the strings empty, count at 0 and skippable false instead of failing.
    /// </summary>
    protected override void OnInitFromJson(Hashtable ht)
    {
        skippable = MiniJSONUtils.GetBool(ht, "Skippable", false);
        type = MiniJSONUtils.GetString(ht, "Type", string.Empty);
        characters = MiniJSONUtils.GetString(ht, "Characters", string.Empty);
        speaker = MiniJSONUtils.GetString(ht, "Speaker", string.Empty);
        nextId = MiniJSONUtils.GetString(ht, "NextId", string.Empty);
        background = MiniJSONUtils.GetString(ht, "Background", string.Empty);
        scene = MiniJSONUtils.GetString(ht, "Scene", string.Empty);
        textId = MiniJSONUtils.GetString(ht, "TextId", string.Empty);
        count = MiniJSONUtils.GetInt32(ht, "Count", 0);
    }
    #endregion
}
