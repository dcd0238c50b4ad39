/// <summary>
/// MasterList of EmblemLabelEntry rows, built with the name emblemLabels.
/// </summary>
public class EmblemLabelsMasterList : MasterList<EmblemLabelsMasterList, EmblemLabelEntry>
{
    public EmblemLabelsMasterList() : base("emblemLabels") { }
}
