/*
 * Lists one rewards panel for each rival of the selected tournament. Each panel is fed the team
 * entry for that match. When the screen is about to be hidden, each panel's rows go back to the
 * pool before the panel itself is returned.
 */
using System.Collections.Generic;
using UnityEngine;


public class RewardsScreen : LordUIScreen
{
    public Transform content;
    public GameObject matchPanelPrefab;
    Pool matchPanelPool;
    List<RewardsMatchPanel> matchPanelList = new List<RewardsMatchPanel>();

    protected override void InitCommon()
    {
        matchPanelPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(matchPanelPrefab.name);

        TournamentEntry te = StartMatchInfo.tournamentSelected;
        List<string> rivalIds = MasterList<TournamentsTeamsMasterList, TournamentsTeamsEntry>.Instance.GetRivals(te.Id);

        for (int i = 0; i < rivalIds.Count; i++)
        {
            RewardsMatchPanel tmPanel = matchPanelPool.Retrieve().GetComponent<RewardsMatchPanel>();
            tmPanel.transform.SetParent(content);
            tmPanel.transform.localScale = Vector3.one;

            // Entry id is tournament id, rival id and 1-based match number, e.g. tournament T and
            // rival R at i = 0 give "T-R-1".
            string tournametTeamDif = string.Format("{0}-{1}-{2}", te.Id, rivalIds[i], (i + 1));
            Debug.LogFormat("tournametTeamDif: {0}", tournametTeamDif);

            TournamentsTeamsEntry entry = MasterList<TournamentsTeamsMasterList, TournamentsTeamsEntry>.Instance.GetEntryById(tournametTeamDif);

            // The title uses the 0-based index, so the first panel reads "Match 0".
            tmPanel.Init(entry, string.Format("Match {0}", i));
            matchPanelList.Add(tmPanel);
        }
    }
    protected override void OnAboutToBeHidden()
    {
        for (int i = 0; i < matchPanelList.Count; i++)
        {
            matchPanelList[i].ReturnPoolObjects();
            // The panel is returned after its rows so that no row is left under a pooled panel.
            matchPanelList[i].GetComponent<PoolGameObject>().Return();
        }

        matchPanelList.Clear();
    }

    
}
