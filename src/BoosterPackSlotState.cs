/// <summary>
/// State of a booster pack slot of the main menu: no pack, a pack waiting, the pack unlocking, or
/// unlocked and ready to open.
/// </summary>
public enum BoosterPackSlotState
{
    EMPTY,
    OCCUPIED,
    ACTIVE,
    READY_TO_OPEN
}
