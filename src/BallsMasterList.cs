/// <summary>
/// Master list of BallEntry items, named "balls"; BallManager finds balls by Index.
/// </summary>
public class BallsMasterList : MasterList<BallsMasterList, BallEntry>
{
    public BallsMasterList() : base("balls") { }
}
