/// <summary>
/// MasterList of EmblemPatternEntry rows, built with the name emblemPatterns.
/// </summary>
public class EmblemPatternsMasterList : MasterList<EmblemPatternsMasterList, EmblemPatternEntry>
{
    public EmblemPatternsMasterList() : base("emblemPatterns") { }
}
