/// <summary>
/// A master list of TipsEntry rows, set up with the name "tips".
/// </summary>
public class TipsMasterList : MasterList<TipsMasterList, TipsEntry>
{
    public TipsMasterList() : base("tips") { }
}
