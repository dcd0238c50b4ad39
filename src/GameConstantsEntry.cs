/*
 * Master-list entry holding one game constant as a raw string read from Value; any conversion is
 * left to the reader.
 */
using System.Collections;

public class GameConstantsEntry : MasterListEntry
{
    public string Value;

    protected override void OnInitFromJson(Hashtable ht)
    {
        Value = MiniJSONUtils.GetString(ht, "Value", string.Empty);
    }
}
