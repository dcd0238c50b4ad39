/*
 * Option sets for notification scheduling: a precision mode for the trigger time, and a choice of
 * twenty icons.
 */
namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Inexact is 0, so an unset field of this type defaults to it.
    /// </summary>
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }

    public enum NotificationIcon
    {
        Bell,
        Biohazard,
        Clock,
        Cloud,
        Coin,
        Crown,
        Diamond,
        Dollar,
        Event,
        Gear,
        Heart,
        Message,
        Power,
        Return,
        Save,
        Search,
        Skull,
        Star,
        Sync,
        Wrench
    }
}
