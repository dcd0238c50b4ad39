/*
 * Reads one team row, given as a hashtable of column values, into typed fields: strings default to
 * empty, numbers to 0, and the two id lists are split into arrays.
 */
using System.Collections;

/// <summary>
/// One team: its kit, emblem and line-up. Players and Alternates are ids separated by ';', in the
/// row format TeamEditor exports.
/// </summary>
public class TeamEntry : MasterListEntry
{
    public string Emblem;
    public AlignmentType DefAlignment;
    public string[] Players;
    public string GoalKeeper;
    public string[] Alternates;
    public int ShirtPattern;
    public int ShirtColor1;
    public int ShirtColor2;
    public int GKShirtPattern;
    public int GKShirtColor1;
    public int GKShirtColor2;
    public int ShortColor;
    public int SocksColor;
    public int GKShortColor;
    public int GKSocksColor;

    protected override void OnInitFromJson(Hashtable ht)
    {
        Emblem = MiniJSONUtils.GetString(ht, "Emblem", string.Empty);
        // A missing column casts 0 to AlignmentType; any other integer is cast as it stands.
        DefAlignment = (AlignmentType)MiniJSONUtils.GetInt32(ht, "DefAlignment", 0);
        // An empty or missing Players column gives an empty array, never null, so callers can
        // enumerate or Clone it.
        Players = SplitIds(MiniJSONUtils.GetString(ht, "Players", string.Empty));
        GoalKeeper = MiniJSONUtils.GetString(ht, "GoalKeeper", string.Empty);
        Alternates = SplitIds(MiniJSONUtils.GetString(ht, "Alternates", string.Empty));
        ShirtPattern = MiniJSONUtils.GetInt32(ht, "ShirtPattern", 0);
        ShirtColor1 = MiniJSONUtils.GetInt32(ht, "ShirtColor1", 0);
        ShirtColor2 = MiniJSONUtils.GetInt32(ht, "ShirtColor2", 0);
        GKShirtPattern = MiniJSONUtils.GetInt32(ht, "GKShirtPattern", 0);
        GKShirtColor1 = MiniJSONUtils.GetInt32(ht, "GKShirtColor1", 0);
        GKShirtColor2 = MiniJSONUtils.GetInt32(ht, "GKShirtColor2", 0);
        ShortColor = MiniJSONUtils.GetInt32(ht, "ShortColor", 0);
        SocksColor = MiniJSONUtils.GetInt32(ht, "SocksColor", 0);
        GKShortColor = MiniJSONUtils.GetInt32(ht, "GKShortColor", 0);
        GKSocksColor = MiniJSONUtils.GetInt32(ht, "GKSocksColor", 0);
    }

    /// <summary>
    /// Splits on ';' with no trimming or removal of empty entries: "a;b" gives two ids, "a;;b"
    /// gives three with an empty middle one, and "" or null gives none.
    /// </summary>
    static string[] SplitIds(string ids)
    {
        return string.IsNullOrEmpty(ids) ? new string[0] : ids.Split(';');
    }
}
