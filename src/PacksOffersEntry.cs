using System.Collections;

/// <summary>
/// One pack offer: what it gives, how long it is offered (days) and its daily gems gift.
/// </summary>
public class PacksOffersEntry : MasterListEntry
{
    public PackOfferType packOfferType;
    public int offerDuration;
    /// <summary>
    /// Price and worth are kept as the strings given, not parsed.
    /// </summary>
    public string price;
    public string worth;
    public BoosterPackType boosterPack;
    public int gems;
    public int skullies;
    public string playerId;
    public string ballId;
    public int dailyGiftGems;
    public int dailyGiftDuration;

    /// <summary>
    /// Missing keys read as 0 or an empty string, so an absent PackOfferType or BoosterPack becomes
    /// that enum's first value.
    /// </summary>
    protected override void OnInitFromJson(Hashtable ht)
    {
        packOfferType = (PackOfferType)MiniJSONUtils.GetInt32(ht, "PackOfferType", 0);
        offerDuration = MiniJSONUtils.GetInt32(ht, "OfferDuration", 0);
        price = MiniJSONUtils.GetString(ht, "Price", string.Empty);
        worth = MiniJSONUtils.GetString(ht, "Worth", string.Empty);
        boosterPack = (BoosterPackType)MiniJSONUtils.GetInt32(ht, "BoosterPack", 0);
        gems = MiniJSONUtils.GetInt32(ht, "Gems", 0);
        skullies = MiniJSONUtils.GetInt32(ht, "Skullies", 0);
        playerId = MiniJSONUtils.GetString(ht, "PlayerId", string.Empty);
        ballId = MiniJSONUtils.GetString(ht, "BallId", string.Empty);
        dailyGiftGems = MiniJSONUtils.GetInt32(ht, "DailyGiftGems", 0);
        dailyGiftDuration = MiniJSONUtils.GetInt32(ht, "DailyGiftDuration", 0);
    }
}
