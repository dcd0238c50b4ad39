/*
 * Fills itemsParent with pooled items, one per match, each laid out from the tournament's
 * progress. UpdateEmblemPosition moves the emblem onto an item, so LoadRoadmap must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The road of a tournament's matches: one item per match (won, lost, unlocked or locked) and the
/// user's mini emblem over the match on show.
/// </summary>
public class Roadmap : MonoBehaviour
{
    public GameObject roadmapItemPrefab;
    public Transform itemsParent;
    public RawImage miniEmblemImage;

    List<MatchRoadmapItem> items = new List<MatchRoadmapItem>();

    public void LoadRoadmap(int matchsAmount, TournamentsProgressData tournamentProgress)
    {
        // Earlier items go back to the pool first, so reloading does not stack them.
        ReturnPoolObjects();
        Pool pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(roadmapItemPrefab.name);
        for (int i = 0; i < matchsAmount; i++)
        {
            MatchRoadmapItem item = pool.Retrieve().GetComponent<MatchRoadmapItem>();
            item.transform.SetParent(itemsParent, false);
            item.transform.localScale = Vector3.one;

            string layout;
            // Played matches show Won only when the user scored more, so a draw shows Lost;
            // unplayed matches up to lastMatchUnlocked are Unlocked. Example: five matches, two
            // results and lastMatchUnlocked 2 give the two results, then Unlocked, Locked, Locked.
            if (i < tournamentProgress.matchResults.Count)
                layout = tournamentProgress.matchResults[i].userGoals > tournamentProgress.matchResults[i].rivalGoals ? "Won" : "Lost";
            else
                layout = i <= tournamentProgress.lastMatchUnlocked ? "Unlocked" : "Locked";
            item.SetLayout(layout);
            items.Add(item);
        }
    }

    public void UpdateEmblemPosition(int matchIndex)
    {
        // An index with no item leaves the emblem where it is.
        if (matchIndex < 0 || matchIndex >= items.Count)
            return;
        miniEmblemImage.transform.position = items[matchIndex].transform.position;
    }

    public void ReturnPoolObjects()
    {
        foreach (MatchRoadmapItem item in items)
        {
            item.transform.SetParent(null, false);
            item.GetComponent<PoolGameObject>().Return();
        }
        items.Clear();
    }
}
