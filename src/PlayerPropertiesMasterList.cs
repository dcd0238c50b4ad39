/// <summary>
/// Master list of PlayerPropertiesEntry rows, built by its base class from "playerProperties".
/// </summary>
public class PlayerPropertiesMasterList : MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>
{
    public PlayerPropertiesMasterList() : base("playerProperties") { }
}
