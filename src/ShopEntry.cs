using System.Collections;

/// <summary>
/// One shop item. Reward is what it gives: an amount, a pack type name or a player id.
/// PriceInApp is the store's price text for items bought with real money.
/// </summary>
public class ShopEntry : MasterListEntry
{
    public string Name;
    public string Description;
    public string Icon;
    public ShopCategory ShopCategory;
    public CurrencyType CurrencyType;
    public int Price;
    public string PriceInApp;
    public string Reward;

    protected override void OnInitFromJson(Hashtable ht)
    {
        Name = MiniJSONUtils.GetString(ht, "Name", Id);
        Description = MiniJSONUtils.GetString(ht, "Description", string.Empty);
        Icon = MiniJSONUtils.GetString(ht, "Icon", string.Empty);
        ShopCategory = (ShopCategory)MiniJSONUtils.GetInt32(ht, "ShopCategory", 0);
        CurrencyType = (CurrencyType)MiniJSONUtils.GetInt32(ht, "CurrencyType", 0);
        Price = MiniJSONUtils.GetInt32(ht, "Price", 0);
        PriceInApp = MiniJSONUtils.GetString(ht, "PriceInApp", string.Empty);
        Reward = MiniJSONUtils.GetString(ht, "Reward", string.Empty);
    }
}
