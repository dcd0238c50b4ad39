/*
 * Master-list entry that reads whether a category is active on the album and its icon layout name,
 * with Flag passed as the layout default.
 */
using System.Collections;

public class AlbumCategoriesEntry : MasterListEntry
{
    public bool activeOnAlbum;
    public string iconLayout;

    protected override void OnInitFromJson(Hashtable ht)
    {
        activeOnAlbum = MiniJSONUtils.GetBool(ht, "ActiveOnAlbum", false);
        iconLayout = MiniJSONUtils.GetString(ht, "IconLayout", "Flag");
    }
}
