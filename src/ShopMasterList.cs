/// <summary>
/// Master list of shop entries, built from the data named "shop".
/// </summary>
public class ShopMasterList : MasterList<ShopMasterList, ShopEntry>
{
    public ShopMasterList() : base("shop") { }
}
