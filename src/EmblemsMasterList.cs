/// <summary>
/// MasterList of EmblemEntry rows, built with the name emblems.
/// </summary>
public class EmblemsMasterList : MasterList<EmblemsMasterList, EmblemEntry>
{
    public EmblemsMasterList() : base("emblems") { }
}
