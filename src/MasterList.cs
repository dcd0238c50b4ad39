using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A catalog: one shared instance per list type, filled from a JSON array of rows
/// (Resources/MasterLists/&lt;name&gt;.json). Rows keep their file order in entries; lookups by
/// Id use the first row with that Id.
/// </summary>
public class MasterList<TList, TEntry> : Singleton<TList>
    where TList : MasterList<TList, TEntry>, new()
    where TEntry : MasterListEntry, new()
{
    public const string LOCAL_PATH = "MasterLists/";

    protected string name;
    protected List<TEntry> entries = new List<TEntry>();
    protected List<string> entriesKeys = new List<string>();
    protected Dictionary<string, TEntry> entriesById = new Dictionary<string, TEntry>();

    public int version;
    public bool loaded;

    public MasterList(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get { return name; }
    }

    public List<TEntry> Entries
    {
        get { return entries; }
    }

    /// <summary>
    /// Reads the catalog and answers through callback. The copy shipped with the game is read
    /// when forceLocal is set or the server announced no version of this catalog.
    /// </summary>
    public void ReadMasterList(Dictionary<string, MasterListVersionData> versions, bool forceLocal, Action<bool> callback)
    {
        MasterListVersionData versionData = null;
        if (!forceLocal && versions != null)
        {
            versions.TryGetValue(name, out versionData);
        }

        bool res = ReadLocal();
        if (res && versionData != null)
        {
            version = versionData.version;
        }

        if (callback != null)
        {
            callback(res);
        }
    }

    bool ReadLocal()
    {
        TextAsset asset = Resources.Load<TextAsset>(LOCAL_PATH + name);
        if (asset == null)
        {
            Debug.LogErrorFormat("[MasterList] {0} not found", name);
            return false;
        }
        return InitFromJson(asset.text);
    }

    public bool InitFromJson(string json)
    {
        ArrayList rows = MiniJSONParser.jsonDecode(json) as ArrayList;
        if (rows == null)
        {
            Debug.LogErrorFormat("[MasterList] {0} is not a list of rows", name);
            return false;
        }

        entries.Clear();
        entriesKeys.Clear();
        entriesById.Clear();
        for (int i = 0; i < rows.Count; i++)
        {
            TEntry entry = new TEntry();
            entry.InitFromJson(rows[i] as Hashtable);
            entries.Add(entry);
            if (entry.Id != null && !entriesById.ContainsKey(entry.Id))
            {
                entriesById.Add(entry.Id, entry);
                entriesKeys.Add(entry.Id);
            }
        }

        loaded = true;
        OnInit();
        return true;
    }

    /// <summary>
    /// Returns null when no row has this id.
    /// </summary>
    public TEntry GetEntryById(string id)
    {
        TEntry entry;
        if (id != null && entriesById.TryGetValue(id, out entry))
        {
            return entry;
        }
        return null;
    }

    protected virtual void OnInit()
    {
    }
}
