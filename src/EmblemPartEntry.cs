/*
 * Base entry for emblem parts: Index is derived from the entry's Id, AssetName comes from JSON,
 * and Visible and Default pass true as default. The decoration, label, pattern and shape
 * subclasses inherit this parsing unchanged.
 */
using System.Collections;
using UnityEngine;
using telvenia.util;

public class EmblemPartEntry : MasterListEntry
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
