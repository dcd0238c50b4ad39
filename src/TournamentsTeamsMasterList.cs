using System.Collections.Generic;

public class TournamentsTeamsMasterList : MasterList<TournamentsTeamsMasterList, TournamentsTeamsEntry>
{
    public TournamentsTeamsMasterList() : base("tournamentsTeams") { }

    /// <summary>
    /// The rivals of a tournament in the order they are played, each once.
    /// </summary>
    public List<string> GetRivals(string tournamentId)
    {
        List<string> rivals = new List<string>();
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].TournamentId == tournamentId && !rivals.Contains(entries[i].TeamId))
            {
                rivals.Add(entries[i].TeamId);
            }
        }
        return rivals;
    }

    public int GetRivalsCount(string tournamentId)
    {
        return GetRivals(tournamentId).Count;
    }
}
