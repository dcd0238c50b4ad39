using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team screen's line-up and bench of the user's current team: its portraits, in order the
/// goalkeeper, the field players and the reserves.
/// </summary>
public class LineUpAndReserveManager : MonoBehaviour
{
    private TeamData teamData;
    private readonly List<PlayerPortraitElement> portraits = new List<PlayerPortraitElement>();

    public void Init()
    {
        portraits.Clear();
        portraits.AddRange(GetComponentsInChildren<PlayerPortraitElement>(true));
        RefreshPortraits();
    }

    /// <summary>
    /// Fills each portrait slot with the player the current team has there.
    /// </summary>
    public void RefreshPortraits()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        teamData = userData.GetCurrentTeamData();
        List<string> ids = new List<string>();
        ids.Add(teamData.goalKeeper);
        if (teamData.players != null)
        {
            ids.AddRange(teamData.players);
        }
        int lineUpCount = ids.Count;
        if (teamData.alternatePlayers != null)
        {
            ids.AddRange(teamData.alternatePlayers);
        }
        for (int i = 0; i < portraits.Count; i++)
        {
            PlayerDataProps playerData = i < ids.Count && !string.IsNullOrEmpty(ids[i]) ? userData.GetPlayerData(ids[i]) : null;
            portraits[i].gameObject.SetActive(playerData != null);
            if (playerData != null)
            {
                portraits[i].Init(teamData.teamId, playerData, i < lineUpCount ? PortraitType.LINE_UP : PortraitType.RESERVE, teamData.IsCaptain(ids[i]), 1f, null, true);
            }
        }
    }

    public void RefreshPlayersCondition()
    {
        foreach (PlayerPortraitElement portrait in portraits)
        {
            if (portrait.gameObject.activeSelf)
            {
                portrait.RefreshPlayerCondition();
            }
        }
    }

    public IList<PlayerPortraitElement> GetPlayerPortraitList()
    {
        return portraits;
    }

    public void OnClose()
    {
        Singleton<PlayersResourcesManager>.Instance.UnloadAllPortraits();
    }
}
