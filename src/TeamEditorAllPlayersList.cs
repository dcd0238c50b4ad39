/*
 * Fills a list with one row per player appearance entry, limited to goalkeepers or to outfield
 * players by TeamEditorPlayerList's replacing mode. Hide destroys the rows, so the next Show
 * builds them afresh.
 */
using UnityEngine;

public class TeamEditorAllPlayersList : MonoBehaviorSingleton<TeamEditorAllPlayersList>
{
    public GameObject list;
    public Transform content;

    public GameObject elementPrefab;

    public void Show()
    {
        list.SetActive(true);
        LoadPlayers();
    }

    public void Hide()
    {
        foreach (Transform t in content)
        {
            Destroy(t.gameObject);
        }

        list.SetActive(false);
    }

    void LoadPlayers()
    {
        // In GK mode only goalkeepers get a row; otherwise only non-goalkeepers do.
        bool isGK = TeamEditorPlayerList.Instance.replacingMode == TeamEditorReplacingMode.GK;

        var playerEntries = PlayerAppearanceMasterList.Instance.Entries;
        for (int i = 0; i < playerEntries.Count; i++)
        {
            if (isGK && !playerEntries[i].playerAppearanceDefinition.isGoalKeeper)
            {
                continue;
            }
            else if (!isGK && playerEntries[i].playerAppearanceDefinition.isGoalKeeper)
            {
                continue;
            }

            GameObject go = Instantiate(elementPrefab);
            go.transform.SetParent(content);

            TeamEditorAllPlayersListElement element = go.GetComponent<TeamEditorAllPlayersListElement>();
            // Each row keeps the entry id that it passes back when clicked.
            element.Init(playerEntries[i].Id);
        }
    }

}
