/*
 * Master-list entry for a ball asset: Index is derived from the entry's Id rather than read from
 * JSON, while the asset name and the Visible and Default flags come from the JSON, with true
 * passed as both flags' default.
 */
using System.Collections;
using UnityEngine;
using telvenia.util;

public class BallEntry : MasterListEntry
{
    public int Index;
    public string AssetName;
    public bool Visible;
    public bool Default;

    protected override void OnInitFromJson(Hashtable ht)
    {
        Index = StringUtils.GetNumbers(Id);
        AssetName = MiniJSONUtils.GetString(ht, "AssetName", string.Empty);
        Visible = MiniJSONUtils.GetBool(ht, "Visible", true);
        Default = MiniJSONUtils.GetBool(ht, "Default", true);
    }
}
