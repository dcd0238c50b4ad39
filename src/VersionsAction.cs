/// <summary>
/// Version check platforms, popup kinds and actions; None aliases Ok at 0.
/// </summary>
public enum VerionPlatform
{
    All,
    Android,
    iOS
}

public enum VersionPopupType
{
    Expired,
    Warning,
    Unavailable
}

public enum VersionsAction
{
    Ok,
    None = Ok,
    Warning,
    Disable,
    Lock
}
