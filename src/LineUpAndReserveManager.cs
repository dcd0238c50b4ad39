using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team screen's line-up and bench of the user's current team: its portraits, in order the
/// goalkeeper, the field players and the reserves.
/// </summary>
public class LineUpAndReserveManager : MonoBehaviour
{
    /// <summary>
    /// How near a dropped portrait must end to another for the two to swap.
    /// </summary>
    const float DROP_DISTANCE = 100f;

    private TeamData teamData;
    private readonly List<PlayerPortraitElement> portraits = new List<PlayerPortraitElement>();
    /// <summary>
    /// The ids the portraits show, in portrait order; swaps change them until OnClose saves them.
    /// </summary>
    private readonly List<string> ids = new List<string>();
    private int lineUpCount;
    private TeamScreenState state;
    private PlayerPortraitElement selectedReserve;
    private TeamDragAndDrop dragAndDrop;

    public void Init()
    {
        portraits.Clear();
        portraits.AddRange(GetComponentsInChildren<PlayerPortraitElement>(true));
        dragAndDrop = GetComponent<TeamDragAndDrop>();
        if (dragAndDrop != null)
        {
            dragAndDrop.OnDragEnd = OnDragEnd;
        }
        RefreshPortraits();
    }

    /// <summary>
    /// Fills each portrait slot with the player the current team has there.
    /// </summary>
    public void RefreshPortraits()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        teamData = userData.GetCurrentTeamData();
        ids.Clear();
        ids.Add(teamData.goalKeeper);
        if (teamData.players != null)
        {
            ids.AddRange(teamData.players);
        }
        lineUpCount = ids.Count;
        if (teamData.alternatePlayers != null)
        {
            ids.AddRange(teamData.alternatePlayers);
        }
        ShowPortraits();
    }

    private void ShowPortraits()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        state = TeamScreenState.NORMAL_MODE;
        selectedReserve = null;
        for (int i = 0; i < portraits.Count; i++)
        {
            PlayerDataProps playerData = i < ids.Count && !string.IsNullOrEmpty(ids[i]) ? userData.GetPlayerData(ids[i]) : null;
            portraits[i].gameObject.SetActive(playerData != null);
            if (playerData != null)
            {
                portraits[i].Init(teamData.teamId, playerData, i < lineUpCount ? PortraitType.LINE_UP : PortraitType.RESERVE, teamData.IsCaptain(ids[i]), 1f, OnPortraitClick, true);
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

    /// <summary>
    /// A reserve's click picks it to come in (REPLACE_RESERVE_MODE); a line-up player's click then
    /// swaps the two. Out of that mode a line-up player's click opens the player's screen.
    /// </summary>
    private void OnPortraitClick(PlayerPortraitElement portrait)
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        int index = portraits.IndexOf(portrait);
        if (index >= lineUpCount)
        {
            state = TeamScreenState.REPLACE_RESERVE_MODE;
            selectedReserve = portrait;
        }
        else if (state == TeamScreenState.REPLACE_RESERVE_MODE)
        {
            Swap(index, portraits.IndexOf(selectedReserve));
        }
        else
        {
            CharacterScreen.Show(portrait.PlayerData);
        }
    }

    /// <summary>
    /// A portrait dropped onto another swaps the two players; dropped elsewhere it goes back.
    /// </summary>
    private void OnDragEnd()
    {
        PlayerPortraitElement dragged = dragAndDrop.PortraitDragged;
        PlayerPortraitElement target = null;
        float nearest = DROP_DISTANCE;
        foreach (PlayerPortraitElement portrait in portraits)
        {
            float distance = Vector3.Distance(portrait.transform.position, dragged.transform.position);
            if (portrait != dragged && portrait.gameObject.activeInHierarchy && distance < nearest)
            {
                nearest = distance;
                target = portrait;
            }
        }
        dragAndDrop.ResetDrag();
        if (target != null)
        {
            Swap(portraits.IndexOf(dragged), portraits.IndexOf(target));
        }
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnDragPlayerEnd(target != null));
    }

    private void Swap(int a, int b)
    {
        string id = ids[a];
        ids[a] = ids[b];
        ids[b] = id;
        ShowPortraits();
    }

    /// <summary>
    /// The formation toggles switch to another of the user's saved teams, keeping this one's changes.
    /// </summary>
    public void OnFormationSelected(int formationIndex)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        userData.SaveTeam(userData.currrentTeamIndex, ids.ToArray(), (int)teamData.defAlignment);
        userData.currrentTeamIndex = formationIndex;
        RefreshPortraits();
    }

    public void OnClose()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        userData.SetCurrentTeamPlayers(ids.ToArray());
        userData.SetDefultTeamAlignment((int)teamData.defAlignment);
        Singleton<PlayersResourcesManager>.Instance.UnloadAllPortraits();
    }
}
