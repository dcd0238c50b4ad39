using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-match line-up editor of the user's team (Team1): the goalkeeper, the field players in
/// slot order, the bench, the alignment, and the substitutions asked for. Init and
/// ClearSubstitutions take the line-up as the team now plays it.
/// </summary>
public class LineUpManager : MonoBehaviour
{
    private string goalKeeperId;
    private string[] fieldPlayerIds = new string[0];
    private string[] benchPlayerIds = new string[0];
    private AlignmentType alignmentType;
    private readonly List<SubstitutionData> substitutions = new List<SubstitutionData>();

    public void Init()
    {
        ReadTeam();
    }

    private void ReadTeam()
    {
        Team team = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1();
        if (team == null)
        {
            return;
        }
        PlayerLogic gk = team.GetGoalKeeper();
        goalKeeperId = gk != null ? gk.GetPlayerId() : null;
        fieldPlayerIds = GetIds(team.GetPlayers());
        benchPlayerIds = GetIds(team.GetAlternatePlayers());
        alignmentType = team.GetAlignmentType();
    }

    private static string[] GetIds(PlayerLogic[] players)
    {
        if (players == null)
        {
            return new string[0];
        }
        string[] ids = new string[players.Length];
        for (int i = 0; i < players.Length; i++)
        {
            ids[i] = players[i] != null ? players[i].GetPlayerId() : null;
        }
        return ids;
    }

    public void ClearSubstitutions()
    {
        substitutions.Clear();
        ReadTeam();
    }

    public void RefreshPortraits()
    {
        ReadTeam();
    }

    public void UnloadPortraits()
    {
        Singleton<PlayersResourcesManager>.Instance.UnloadAllPortraits();
    }

    public AlignmentType GetAligmentType()
    {
        return alignmentType;
    }

    /// <summary>
    /// The field players in their new slot order; reordering applies at once.
    /// </summary>
    public string[] GetPlayersWithImmediateChanges()
    {
        return (string[])fieldPlayerIds.Clone();
    }

    /// <summary>
    /// Goalkeeper, then the field players, then the bench, after the substitutions.
    /// </summary>
    public string[] GetPlayersWithSubstitutions()
    {
        List<string> ids = new List<string>();
        ids.Add(goalKeeperId);
        ids.AddRange(fieldPlayerIds);
        ids.AddRange(benchPlayerIds);
        foreach (SubstitutionData sub in substitutions)
        {
            int outIdx = ids.IndexOf(sub.playerOut);
            int inIdx = ids.IndexOf(sub.playerIn);
            if (outIdx >= 0 && inIdx >= 0)
            {
                ids[outIdx] = sub.playerIn;
                ids[inIdx] = sub.playerOut;
            }
        }
        return ids.ToArray();
    }

    public bool AreSubstitutions()
    {
        return substitutions.Count > 0;
    }

    public List<SubstitutionData> GetSubstitutions()
    {
        return substitutions;
    }
}
