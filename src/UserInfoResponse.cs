using System;
using System.Collections.Generic;

/// <summary>
/// The server's answer to a leaderboard request; the list is wrapped because JsonUtility cannot
/// parse a bare array.
/// </summary>
[Serializable]
public class UserInfoResponse
{
    [Serializable]
    public class UserInfoList
    {
        public List<UserInfo> ulist;
    }

    public UserInfoStatus status;
    public UserInfoList userList;
}
