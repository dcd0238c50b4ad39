/// <summary>
/// Kinds of notification; int values follow declaration order, MISSION being 0.
/// </summary>
public enum NotificationType
{
    MISSION,
    CHALLENGE
}
