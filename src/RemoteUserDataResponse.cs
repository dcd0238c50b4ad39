using System;

/// <summary>
/// Another user's saved data, as the server keeps it for a social id; userData is null when the
/// server knows no such user.
/// </summary>
[Serializable]
public class RemoteUserDataResponse
{
    public UserData userData;
}
