/// <summary>
/// MasterList of EmblemShapeEntry rows; EmblemShapeGenerator looks shapes up in it by id.
/// </summary>
public class EmblemShapesMasterList : MasterList<EmblemShapesMasterList, EmblemShapeEntry>
{
    public EmblemShapesMasterList() : base("emblemShapes") { }
}
