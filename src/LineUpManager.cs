using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-match line-up editor of the user's team (Team1): the goalkeeper, the field players in
/// slot order, the bench, the alignment, and the substitutions asked for. Init and
/// ClearSubstitutions take the line-up as the team now plays it. Its portraits (children) show
/// the goalkeeper, the field players and the bench after the substitutions; a click on one
/// portrait and then on another swaps the two players: two field players change slots at once,
/// any other pair is a substitution.
/// </summary>
public class LineUpManager : MonoBehaviour
{
    private string goalKeeperId;
    private string[] fieldPlayerIds = new string[0];
    private string[] benchPlayerIds = new string[0];
    private AlignmentType alignmentType;
    private readonly List<SubstitutionData> substitutions = new List<SubstitutionData>();
    private readonly List<PlayerPortraitElement> portraits = new List<PlayerPortraitElement>();
    private PlayerPortraitElement selected;

    public void Init()
    {
        portraits.Clear();
        portraits.AddRange(GetComponentsInChildren<PlayerPortraitElement>(true));
        RefreshPortraits();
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
        RefreshPortraits();
    }

    public void RefreshPortraits()
    {
        ReadTeam();
        ShowPortraits();
    }

    private void ShowPortraits()
    {
        selected = null;
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        string[] ids = GetPlayersWithSubstitutions();
        for (int i = 0; i < portraits.Count; i++)
        {
            PlayerDataProps playerData = i < ids.Length && !string.IsNullOrEmpty(ids[i]) ? userData.GetPlayerData(ids[i]) : null;
            portraits[i].gameObject.SetActive(playerData != null);
            if (playerData != null)
            {
                portraits[i].Init(null, playerData, i <= fieldPlayerIds.Length ? PortraitType.LINE_UP : PortraitType.RESERVE, false, 1f, OnPortraitClick, true);
            }
        }
    }

    private void OnPortraitClick(PlayerPortraitElement portrait)
    {
        if (selected == null)
        {
            selected = portrait;
            return;
        }
        string a = selected.PlayerId;
        string b = portrait.PlayerId;
        int fieldA = System.Array.IndexOf(fieldPlayerIds, a);
        int fieldB = System.Array.IndexOf(fieldPlayerIds, b);
        if (fieldA >= 0 && fieldB >= 0)
        {
            fieldPlayerIds[fieldA] = b;
            fieldPlayerIds[fieldB] = a;
        }
        else if (a != b)
        {
            // The player out is the one on the pitch (the goalkeeper or a field player) when the
            // other comes from the bench.
            bool aOnBench = System.Array.IndexOf(GetPlayersWithSubstitutions(), a) > fieldPlayerIds.Length;
            substitutions.Add(new SubstitutionData { playerOut = aOnBench ? b : a, playerIn = aOnBench ? a : b });
        }
        ShowPortraits();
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
