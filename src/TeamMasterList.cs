using System.Collections.Generic;
using UnityEngine;

public class TeamMasterList : MasterList<TeamMasterList, TeamEntry>
{
    public TeamMasterList() : base("teams") { }

    /// <summary>
    /// A new TeamData built from the team's row, or null when no team has this id.
    /// </summary>
    public TeamData GetTeamData(string teamId)
    {
        TeamEntry entry = GetEntryById(teamId);
        if (entry == null)
        {
            return null;
        }

        TeamData teamData = new TeamData();
        teamData.teamId = entry.Id;
        teamData.teamName = entry.Id;
        teamData.emblemId = entry.Emblem;
        teamData.defAlignment = entry.DefAlignment;
        teamData.shirtPattern = entry.ShirtPattern;
        teamData.shirtColor1 = entry.ShirtColor1;
        teamData.shirtColor2 = entry.ShirtColor2;
        teamData.gkShirtPattern = entry.GKShirtPattern;
        teamData.gkShirtColor1 = entry.GKShirtColor1;
        teamData.gkShirtColor2 = entry.GKShirtColor2;
        teamData.shortColor = entry.ShortColor;
        teamData.socksColor = entry.SocksColor;
        teamData.gkShortColor = entry.GKShortColor;
        teamData.gkSocksColor = entry.GKSocksColor;
        teamData.players = (string[])entry.Players.Clone();
        teamData.goalKeeper = entry.GoalKeeper;
        teamData.alternatePlayers = (string[])entry.Alternates.Clone();
        return teamData;
    }

    /// <summary>
    /// The catalog's version of a team that is already set up: a team of the catalog is rebuilt
    /// from its row; any other team (the user's, a server's) is returned as it is.
    /// </summary>
    public TeamData GetTeamData(TeamData teamData)
    {
        if (teamData == null)
        {
            return null;
        }
        TeamData catalogTeam = GetTeamData(teamData.teamId);
        if (catalogTeam == null)
        {
            return teamData;
        }
        catalogTeam.teamName = teamData.teamName;
        return catalogTeam;
    }

    /// <summary>
    /// Logs every player id of a team that the player catalog does not hold.
    /// </summary>
    public void ValidatePlayers()
    {
        PlayerPropertiesMasterList players = PlayerPropertiesMasterList.Instance;
        for (int i = 0; i < entries.Count; i++)
        {
            List<string> ids = new List<string>(entries[i].Players);
            ids.Add(entries[i].GoalKeeper);
            ids.AddRange(entries[i].Alternates);
            for (int j = 0; j < ids.Count; j++)
            {
                if (!string.IsNullOrEmpty(ids[j]) && players.GetEntryById(ids[j]) == null)
                {
                    Debug.LogErrorFormat("[TeamMasterList] Team {0} has player {1}, who is not in the player catalog", entries[i].Id, ids[j]);
                }
            }
        }
    }
}
