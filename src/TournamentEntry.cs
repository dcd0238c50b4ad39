/*
 * Reads one tournament row into typed fields; missing integer columns give 0, cast to their enums
 * where typed so, and a missing CupIcon gives empty.
 */
using System.Collections;

public class TournamentEntry : MasterListEntry
{
    public bool Visible;
    public LocationType LocationId;
    public TournamentType TournamentType;
    public string CupIcon;
    public MatchModeType MatchType;
    public int UnlockLevel;

    protected override void OnInitFromJson(Hashtable ht)
    {
        // Visible defaults to true, so a row without the column counts as visible.
        Visible = MiniJSONUtils.GetBool(ht, "Visible", true);
        LocationId = (LocationType)MiniJSONUtils.GetInt32(ht, "LocationId", 0);
        TournamentType = (TournamentType)MiniJSONUtils.GetInt32(ht, "TournamentType", 0);
        CupIcon = MiniJSONUtils.GetString(ht, "CupIcon", string.Empty);
        MatchType = (MatchModeType)MiniJSONUtils.GetInt32(ht, "MatchType", 0);
        UnlockLevel = MiniJSONUtils.GetInt32(ht, "UnlockLevel", 0);
    }
}
