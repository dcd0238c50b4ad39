using Match;

public class MatchMissionsMasterList : MasterList<MatchMissionsMasterList, MatchMissionsEntry>
{
    public MatchMissionsMasterList() : base("matchmissions") { }

    /// <summary>
    /// check if a list from master list has an id that match with some string
    /// </summary>
    /// <param name="id">string that will be compared</param>
    /// <returns>true if an id from list is equals to "id" params</returns>
    public bool Contains(string id)
    {
        foreach (MatchMissionsEntry entry in entries)
        {
            // Uses a culture-invariant comparison, and returns false on an empty list.
            if (string.Compare(entry.Id, id, System.StringComparison.InvariantCulture) == 0)
            {
                return true;
            }
        }

        return false;
    }
}
