/// <summary>
/// NONE is 0; each other value is a bit position in UserData.packsAcquired.
/// </summary>
public enum PackOfferType
{
    NONE,
    STARTER_PACK
}
