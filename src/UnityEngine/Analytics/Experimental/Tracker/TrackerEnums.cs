/*
 * Settings for an event tracker: whether all, any or none of several conditions must hold, which
 * lifecycle event fires it, how values compare, and what kind of trigger it is.
 */
namespace UnityEngine.Analytics.Experimental.Tracker
{
    public enum TriggerBool
    {
        All,
        Any,
        None
    }

    public enum TriggerLifecycleEvent
    {
        None,
        Awake,
        Start,
        OnEnable,
        OnDisable,
        OnApplicationPause,
        OnApplicationUnpause,
        OnDestroy
    }

    public enum TriggerOperator
    {
        Equals,
        DoesNotEqual,
        IsGreaterThan,
        IsGreaterThanOrEqualTo,
        IsLessThan,
        IsLessThanOrEqualTo,
        IsBetween,
        IsBetweenOrEqualTo
    }

    public enum TriggerType
    {
        Lifecycle,
        External,
        Timer,
        ExposedMethod
    }
}
