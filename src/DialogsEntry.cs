/*
 * Master-list entry for one dialog step: whether it can be skipped, which character appears, on
 * which side and at what size, a reward type with a count, and whether this step ends the dialog.
 */
using System.Collections;
using UnityEngine;

public class DialogsEntry : MasterListEntry
{
    public bool skippable;          //current dialog may be skipped
    public string character;        //character on screen
    public DialogManager.DialogAlignment alignment; //Left or right
    public DialogManager.DialogSize size;
    public PrizeItemType rewardType;
    public int count;               //# of characters which may see the animation play
    public bool endDialog;

    protected override void OnInitFromJson(Hashtable ht)
    {
        skippable = MiniJSONUtils.GetBool(ht, "Skippable", false);
        character = MiniJSONUtils.GetString(ht, "Character", string.Empty);
        // Alignment and size are stored as integers in the JSON and cast straight to the
        // DialogManager enums, with no range check.
        alignment = (DialogManager.DialogAlignment)MiniJSONUtils.GetInt32(ht, "Alignment", 0);
        size = (DialogManager.DialogSize)MiniJSONUtils.GetInt32(ht, "Size", 0);
        rewardType = (PrizeItemType)MiniJSONUtils.GetInt32(ht, "RewardType", 0);
        count = MiniJSONUtils.GetInt32(ht, "Count", 0);
        endDialog = MiniJSONUtils.GetBool(ht, "EndDialog", false);
    }
}
