using System.Collections.Generic;
using UnityEngine;

public class MissionsMasterList : MasterList<MissionsMasterList, MissionsEntry>
{
    public MissionsMasterList() : base("missions") { }

    /// <summary>
    /// check if a list from master list has an id that match with some string
    /// </summary>
    /// <param name="id">string that will be compared</param>
    /// <returns>true if an id from list is equals to "id" params</returns>
    public bool Contains(string id)
    {
        foreach (MissionsEntry entry in entries)
        {
            if (string.Compare(entry.Id, id, System.StringComparison.InvariantCulture) == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Retrieves an entry from master list
    /// </summary>
    /// <param name="id">entry identifier in master</param>
    /// <returns>found entry or null if the entry has note been found</returns>
    public MissionsEntry GetMissionsEntry(string id)
    {
        // If ids are duplicated, the first match in list order is returned.
        foreach (MissionsEntry entry in entries)
        {
            if (string.Compare(entry.Id, id, System.StringComparison.InvariantCulture) == 0)
            {
                return entry;
            }
        }

        return null;
    }

    /// <summary>
    /// gets three random missions for entering levels
    /// </summary>
    /// <see cref="MissionsController"/> Three master list missions for entering level
    /// <param name="usrAbsLevel">entering level</param>
    /// <returns>list with the three missions randomly selected</returns>
    public IEnumerable<MissionsEntry> GetThreeRandomMissionsForLevel(int usrAbsLevel)
    {
        // Holds indices into entries, not the entries themselves, so the shuffle below only
        // reorders this list.
        List<int> occurrences = new List<int>();

        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].userLevel == usrAbsLevel)
            {
                occurrences.Add(i);
            }
        }

        int occurrencesCount = occurrences.Count;

        // Shuffles by 100 random pair swaps. The count guard skips indexing an empty list, and
        // with one match every swap is a no-op.
        for (int i = 0; i < 100 && occurrencesCount > 0; i++)
        {
            int rnd1 = Random.Range(0, occurrencesCount);
            int rnd2 = Random.Range(0, occurrencesCount);

            int backup = occurrences[rnd1];
            occurrences[rnd1] = occurrences[rnd2];
            occurrences[rnd2] = backup;
        }

        // With fewer than three matches, this logs an error and returns null, so callers must
        // check for null.
        if (occurrences.Count >= 3)
        {
            List<MissionsEntry> threeRandomEntries = new List<MissionsEntry>();
            threeRandomEntries.Add(entries[occurrences[0]]);
            threeRandomEntries.Add(entries[occurrences[1]]);
            threeRandomEntries.Add(entries[occurrences[2]]);
            return threeRandomEntries;
        }
        else
        {
            Debug.LogErrorFormat("There is no enough missions for level {0} to return 3 of them", usrAbsLevel);
            return null;
        }
    }
}
