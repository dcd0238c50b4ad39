/// <summary>
/// Short names of the pack offers of PackOfferType, as the starter pack section names them.
/// </summary>
public static class PackPurchaseType
{
    public const PackOfferType NONE = PackOfferType.NONE;
}
