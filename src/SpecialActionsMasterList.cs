/// <summary>
/// Master list of special action entries, built from the data named "specialActions".
/// </summary>
public class SpecialActionsMasterList : MasterList<SpecialActionsMasterList, SpecialActionsEntry>
{
    public SpecialActionsMasterList() : base("specialActions") { }
}
