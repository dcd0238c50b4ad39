/// <summary>
/// What a flying icon stands for; each top bar counter takes the icons of its own type.
/// </summary>
public enum FlyingObjectTypes
{
    UNSPECIFIED,
    SKULLIES,
    GEMS,
    ENERGY_DRINK,
    XP_LEVEL,
    MISSION_POINT,
    BRONZE_METER
}
