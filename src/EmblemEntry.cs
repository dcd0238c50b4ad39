/*
 * Master-list entry for an emblem: a pregenerated flag plus the EmblemJsonB64 string, which is
 * stored as read with no decoding here.
 */
using System.Collections;
using UnityEngine;

public class EmblemEntry : MasterListEntry
{
    public bool emblemPregenerated;
    public string emblemJsonB64;

    protected override void OnInitFromJson(Hashtable ht)
    {
        emblemPregenerated = MiniJSONUtils.GetBool(ht, "Pregenerated", false);
        emblemJsonB64 = MiniJSONUtils.GetString(ht, "EmblemJsonB64", string.Empty);
    }
}
