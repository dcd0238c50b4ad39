/*
 * Challenges catalog loaded under "challenges", looked up by id or filtered by user level.
 */
using System.Collections.Generic;

public class ChallengesMasterList : MasterList<ChallengesMasterList, ChallengesEntry>
{
    public ChallengesMasterList() : base("challenges") { }

    public ChallengesEntry GetChallengesEntry(string id)
    {
        return GetEntryById(id);
    }

    public IEnumerable<ChallengesEntry> GetChallengesForLevel(int userLevel)
    {
        List<ChallengesEntry> levelEntries = new List<ChallengesEntry>();
        // Builds a new list on each call, in catalog order; it is empty when no row has that
        // level.
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].userLevel == userLevel)
            {
                levelEntries.Add(entries[i]);
            }
        }
        return levelEntries;
    }
}
