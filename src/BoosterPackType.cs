/// <summary>
/// Packs from the least to the most valuable; catalog rows store the integer value.
/// </summary>
public enum BoosterPackType
{
    None,
    Free,
    Initial,
    Common,
    Bronze,
    Silver,
    Gold,
    Platinum
}
