using System;

/// <summary>
/// One leaderboard row as the server sends it.
/// </summary>
[Serializable]
public class UserInfo
{
    public string socialId;
    public string teamName;
    public string emblemDataJson;
}
