/// <summary>
/// Prize kinds: players, currencies, booster packs, emblems and shirt patterns, then cheat entries;
/// NONE is 18, so an unset field reads as PLAYER, not NONE.
/// </summary>
public enum PrizeItemType
{
    PLAYER,
    SKULLIES,
    GEMS,
    BOOSTER_PACK_COMMON,
    BOOSTER_PACK_FREE,
    BOOSTER_PACK_BRONZE,
    BOOSTER_PACK_SILVER,
    BOOSTER_PACK_GOLD,
    BOOSTER_PACK_PLATINUM,
    BALL,
    XP_BOOST,
    BOOSTER_PACK_INITIAL,
    LABEL_EMBLEM,
    SHAPE_EMBLEM,
    DECORATION_EMBLEM,
    PATTERN_EMBLEM,
    PLAYER_SHIRT_PATTERN,
    GK_SHIRT_PATTERN,
    NONE,
    
    // cheat
    CHEAT_CONSOLE,
    XP_CAN_1,
    XP_CAN_2,
    XP_CAN_3,
}
