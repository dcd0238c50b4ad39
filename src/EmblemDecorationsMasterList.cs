/// <summary>
/// MasterList of EmblemDecorationEntry rows, built with the name emblemDecorations.
/// </summary>
public class EmblemDecorationsMasterList : MasterList<EmblemDecorationsMasterList, EmblemDecorationEntry>
{
    public EmblemDecorationsMasterList() : base("emblemDecorations") { }
}
