using System;

/// <summary>
/// The version of one catalog as the server announces it, keyed by the catalog's name.
/// </summary>
[Serializable]
public class MasterListVersionData
{
    public string name;
    public int version;
}
