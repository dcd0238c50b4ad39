/*
 * Option sets for analytics event fields: how an item was acquired and with which currency kind,
 * sign-in networks, share content, social networks and store currency kinds. Each set that has
 * None puts it at 0, so an unset field reads None.
 */
namespace UnityEngine.Analytics.Experimental
{
    public enum AcquisitionSource
    {
        None,
        Store,
        Earned,
        Promotion,
        Gift,
        RewardedAd,
        TimedReward,
        SocialReward
    }

    public enum AcquisitionType
    {
        Soft,
        Premium
    }

    public enum AuthorizationNetwork
    {
        None,
        Internal,
        Facebook,
        Twitter,
        Google,
        GameCenter
    }

    public enum ShareType
    {
        None,
        TextOnly,
        Image,
        Video,
        Invite,
        Achievement
    }

    public enum SocialNetwork
    {
        None,
        Facebook,
        Twitter,
        Instagram,
        GooglePlus,
        Pinterest,
        WeChat,
        Weibo,
        QQ,
        Zhihu,
        VK,
        OK_ru
    }

    public enum StoreType
    {
        Soft,
        Premium
    }
}
