/*
 * Reads a tip row; when TextId is missing, the entry's own Id serves as its text id.
 */
using System.Collections;

public class TipsEntry : MasterListEntry
{
    public string textId;
    public string icon;

    protected override void OnInitFromJson(Hashtable ht)
    {
        textId = MiniJSONUtils.GetString(ht, "TextId", Id);
        icon = MiniJSONUtils.GetString(ht, "Icon", string.Empty);
    }
}
