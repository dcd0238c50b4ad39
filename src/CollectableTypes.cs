/// <summary>
/// The album pack a player's card belongs to (the "CollectablePack" field); NONE means the player
/// has no card.
/// </summary>
public enum CollectableTypes
{
    NONE,
    None = NONE,
    NORMAL,
    SPECIAL
}
