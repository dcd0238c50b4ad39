using System;

/// <summary>
/// The server's answer to linking the user with a social account.
/// </summary>
[Serializable]
public class SyncResponse
{
    public SyncStatus status;
}
