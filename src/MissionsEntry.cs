using System.Collections;

/// <summary>
/// One daily mission, read like ChallengesEntry: missing XP, Skullies and Gems default to 1.
/// </summary>
public class MissionsEntry : MasterListEntry
{
    public MissionType missionType;
    public string titleTextId;
    public string descriptionTextId;
    public string param;
    public string param2;
    public string param3;
    public int userLevel;
    public int xp;
    public int skullies;
    public int gems;

    protected override void OnInitFromJson(Hashtable ht)
    {
        missionType = (MissionType)MiniJSONUtils.GetInt32(ht, "MissionType", 0);
        titleTextId = MiniJSONUtils.GetString(ht, "Title", string.Empty);
        descriptionTextId = MiniJSONUtils.GetString(ht, "Description", string.Empty);
        param = MiniJSONUtils.GetString(ht, "Param", string.Empty);
        param2 = MiniJSONUtils.GetString(ht, "Param2", string.Empty);
        param3 = MiniJSONUtils.GetString(ht, "Param3", string.Empty);
        userLevel = MiniJSONUtils.GetInt32(ht, "UserLevel", 0);
        xp = MiniJSONUtils.GetInt32(ht, "XP", 1);
        skullies = MiniJSONUtils.GetInt32(ht, "Skullies", 1);
        gems = MiniJSONUtils.GetInt32(ht, "Gems", 1);
    }
}
