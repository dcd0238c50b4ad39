/// <summary>
/// Fills a mission description's {0}, {1} and {2} with the mission's parameters; a parameter that
/// names a player or a team shows its name.
/// </summary>
public static class MissionLocalization
{
    public static void SetParameters(ref string text, MissionType missionType, string param, string param2, string param3)
    {
        if (text == null)
            return;
        text = text.Replace("{0}", NameOf(param)).Replace("{1}", NameOf(param2)).Replace("{2}", NameOf(param3));
    }

    static string NameOf(string param)
    {
        if (string.IsNullOrEmpty(param))
            return string.Empty;
        PlayerPropertiesEntry player = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(param);
        if (player != null)
            return player.playerName;
        if (MasterList<TeamMasterList, TeamEntry>.Instance.GetEntryById(param) != null)
            return LordUILocalization.Instance.GetText("Teams", param, param);
        return param;
    }
}
