using System;
using System.Collections;

/// <summary>
/// One row of a catalog. Id comes from the row's "Id" field; each subclass reads the rest in
/// OnInitFromJson.
/// </summary>
[Serializable]
public class MasterListEntry
{
    public string Id;

    public void InitFromJson(Hashtable ht)
    {
        Id = MiniJSONUtils.GetString(ht, "Id", string.Empty);
        OnInitFromJson(ht);
    }

    protected virtual void OnInitFromJson(Hashtable ht)
    {
    }
}
