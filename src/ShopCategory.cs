/// <summary>
/// Shop item categories, plus screen sections with None as 0.
/// </summary>
public enum ShopCategory
{
    COINS,
    GEMS,
    TIMED,
    BOOSTER_PACK
}

public enum ShopScreenSection
{
    None,
    Boosters,
    Gems,
    Skullies
}
