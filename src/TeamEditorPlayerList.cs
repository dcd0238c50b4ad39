/*
 * OnRowSelected stores the picked row's kind and index in replacingMode and replacingIndex.
 * ReplacePLayer then writes the new id into that slot of TeamEditorManager.currentTeam, so it must
 * follow a row pick. It then rebuilds the rows and asks TeamEditor to update its player info.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the current team's players, goalkeeper and alternates. Picking a row opens the list of all
/// players of the matching kind, and the one picked there takes that row's place in the team.
/// </summary>
public class TeamEditorPlayerList : MonoBehaviorSingleton<TeamEditorPlayerList>
{
    public GameObject list;
    public Transform content;
    public GameObject elementPrefab;
    public Button closeButton;

    public TeamEditorReplacingMode replacingMode;
    /// <summary>
    /// The index within the array that replacingMode names. It is not used for the goalkeeper.
    /// </summary>
    private int replacingIndex;

    /// <summary>
    /// closeButton must be assigned before this runs.
    /// </summary>
    protected override void Initialize()
    {
        closeButton.onClick.AddListener(Hide);
    }

    public void Show()
    {
        list.SetActive(true);
        LoadPlayers();
    }

    public void Hide()
    {
        ClearList();
        list.SetActive(false);
    }

    void ClearList()
    {
        // Destroy removes the rows at the end of the frame, not at once.
        foreach (Transform t in content)
        {
            Destroy(t.gameObject);
        }
    }

    void LoadPlayers()
    {
        TeamData team = TeamEditorManager.currentTeam;

        // Row indexes count separately within each array: field players from 0, the goalkeeper as
        // 0, and alternates from 0.
        for (int i = 0; i < team.players.Length; i++)
        {
            AddRow(team.players[i], TeamEditorReplacingMode.PLAYER, i);
        }

        AddRow(team.goalKeeper, TeamEditorReplacingMode.GK, 0);

        for (int i = 0; i < team.alternatePlayers.Length; i++)
        {
            AddRow(team.alternatePlayers[i], TeamEditorReplacingMode.ALTERNATE, i);
        }
    }

    void AddRow(string playerId, TeamEditorReplacingMode mode, int index)
    {
        GameObject go = Instantiate(elementPrefab, content);
        go.GetComponentInChildren<Text>().text = mode + ": " + playerId;
        // The lambda captures this call's mode and index, so each row keeps its own slot.
        go.GetComponentInChildren<Button>().onClick.AddListener(() => OnRowSelected(mode, index));
    }

    void OnRowSelected(TeamEditorReplacingMode mode, int index)
    {
        replacingMode = mode;
        replacingIndex = index;
        MonoBehaviorSingleton<TeamEditorAllPlayersList>.Instance.Show();
    }

    public void ReplacePLayer(string playerId)
    {
        TeamData team = TeamEditorManager.currentTeam;

        switch (replacingMode)
        {
            case TeamEditorReplacingMode.PLAYER:
                // Writes into the shared current team, so every holder of
                // TeamEditorManager.currentTeam sees the change.
                team.players[replacingIndex] = playerId;
                break;
            case TeamEditorReplacingMode.GK:
                team.goalKeeper = playerId;
                break;
            case TeamEditorReplacingMode.ALTERNATE:
                team.alternatePlayers[replacingIndex] = playerId;
                break;
        }

        // Clearing first keeps the rebuilt rows from being added after the old ones.
        ClearList();
        LoadPlayers();
        MonoBehaviorSingleton<TeamEditor>.Instance.UpdatePlayersInfo();
    }
}
