using System.Collections.Generic;
using UnityEngine;
using SuperScrollView;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
/// <summary>
/// Mini games MasterList
/// </summary>
public class MiniGamesMasterList : MasterList<MiniGamesMasterList, MiniGamesEntry>
{
    public MiniGamesMasterList() : base("miniGames") { }
    
    /// <summary>
    /// helper function that retrieves a list of mini games from an specific cup identifier
    /// </summary>
    /// <see cref="CupsMasterList"/> for mini games cups references
    /// <param name="locId">cup identifier to seek inside the master list</param>
    /// <returns>list containing every mini game of an specific cup</returns>
    public List<MiniGamesEntry> GetMiniGamesByCupId(LocationType locId)
    {
        // A new list is built on every call and is empty when nothing matches. Changing it leaves
        // the master list untouched.
        List<MiniGamesEntry> localEntries = new List<MiniGamesEntry>();
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].locId == locId)
            {
                localEntries.Add(entries[i]);
            }
        }
        return localEntries;
    }
}
