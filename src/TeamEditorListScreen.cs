/*
 * On its first Show, the team list screen creates one TeamEditorTeamElement per team master-list
 * entry under contentTransform, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamEditorListScreen : MonoBehaviorSingleton<TeamEditorListScreen>
{
    public GameObject listElementPrefab;
    public Transform contentTransform;

    /// <summary>
    /// Set after the first build. Later Show calls only reactivate the screen, so entries added
    /// afterwards do not appear.
    /// </summary>
    bool listLoaded;

    protected override void Initialize()
    {
        base.Initialize();
        listLoaded = false;
    }

    void LoadList()
    {
        List<TeamEntry> list = MasterList<TeamMasterList, TeamEntry>.Instance.Entries;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(listElementPrefab);
            go.transform.SetParent(contentTransform);
            TeamEditorTeamElement team = go.GetComponent<TeamEditorTeamElement>();
            team.Init(list[i]);
        }
        listLoaded = true;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (!listLoaded)
        {
            LoadList();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
