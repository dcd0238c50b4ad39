/*
 * Master-list entry for a mission tied to a cup and a match: mission type, title and description
 * text ids, one string parameter, the required user level, and XP, skullies and gems rewards.
 */
using System.Collections;

public class MatchMissionsEntry : MasterListEntry
{
    public string cupId;
    public string matchId;
    public MissionType missionType;
    public string titleTextId;
    public string descriptionTextId;
    public string param;
    public int userLevel;
    public int xp;
    public int skullies;
    public int gems;

    protected override void OnInitFromJson(Hashtable ht)
    {
        cupId = MiniJSONUtils.GetString(ht, "CupId", string.Empty);
        matchId = MiniJSONUtils.GetString(ht, "MatchId", string.Empty);
        missionType = (MissionType)MiniJSONUtils.GetInt32(ht, "MissionType", 0);
        titleTextId = MiniJSONUtils.GetString(ht, "Title", string.Empty);
        descriptionTextId = MiniJSONUtils.GetString(ht, "Description", string.Empty);
        param = MiniJSONUtils.GetString(ht, "Param", string.Empty);
        userLevel = MiniJSONUtils.GetInt32(ht, "UserLevel", 0);
        // Rewards pass 1 as their default, unlike the zero or empty defaults of the other fields.
        xp = MiniJSONUtils.GetInt32(ht, "XP", 1);
        skullies = MiniJSONUtils.GetInt32(ht, "Skullies", 1);
        gems = MiniJSONUtils.GetInt32(ht, "Gems", 1);
    }
}
