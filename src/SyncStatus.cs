/// <summary>
/// Account sync outcomes, plus a separate Ok or Error user info status.
/// </summary>
public enum SyncStatus
{
    LinkedUser,
    NewUser,
    FoundUser,
    AlreadyLinked
}

public enum UserInfoStatus
{
    Ok,
    Error
}
