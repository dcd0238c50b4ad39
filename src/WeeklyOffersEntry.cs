/*
 * Fills one offer from a parsed JSON row, taking defaults for any missing key. Dates are read with
 * the invariant culture, so the device's locale does not change how they parse.
 */
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// One weekly offer, shown from StartDate to EndDate (local time). A week's first row stands for
/// the week itself.
/// </summary>
public class WeeklyOffersEntry : MasterListEntry
{
    public DateTime StartDate;
    public DateTime EndDate;
    public PrizeItemType RewardType;
    public string RewardId;
    public int Amount;
    public CurrencyType CurrencyType;
    public int Price;
    public bool Unlimited;

    protected override void OnInitFromJson(Hashtable ht)
    {
        // A missing or unparsable date leaves DateTime.MinValue rather than throwing.
        DateTime.TryParse(MiniJSONUtils.GetString(ht, "StartDate", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.None, out StartDate);
        DateTime.TryParse(MiniJSONUtils.GetString(ht, "EndDate", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.None, out EndDate);
        RewardType = (PrizeItemType)MiniJSONUtils.GetInt32(ht, "RewardType", (int)PrizeItemType.NONE);
        RewardId = MiniJSONUtils.GetString(ht, "RewardId", string.Empty);
        // A missing Amount defaults to 1, while a missing Price defaults to 0.
        Amount = MiniJSONUtils.GetInt32(ht, "Amount", 1);
        CurrencyType = (CurrencyType)MiniJSONUtils.GetInt32(ht, "CurrencyType", 0);
        Price = MiniJSONUtils.GetInt32(ht, "Price", 0);
        Unlimited = MiniJSONUtils.GetBool(ht, "Unlimited", false);
    }
}
