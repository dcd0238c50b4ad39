// Stands in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces it hands out (Unity's
// social platform API): the phone has no signed-in account, so the local user never signs in and
// Authenticate calls back false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool underage { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    class LocalUserStandIn : ILocalUser
    {
        public string userName => "";
        public string id => "0";
        public bool underage => false;
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }

    class SocialPlatformStandIn : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUserStandIn();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new SocialPlatformStandIn();
    }
}
