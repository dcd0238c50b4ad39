/// <summary>
/// A master list of TournamentEntry rows, set up with the name "tournaments".
/// </summary>
public class TournamentMasterList : MasterList<TournamentMasterList, TournamentEntry>
{
    public TournamentMasterList() : base("tournaments") { }
}
