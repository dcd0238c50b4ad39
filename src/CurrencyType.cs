/// <summary>
/// SOFT_CASH (skullies) is 0, so an unset field of this type is soft cash.
/// </summary>
public enum CurrencyType
{
    SOFT_CASH,
    HARD_CASH,
    IN_APP
}
