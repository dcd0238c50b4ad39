/// <summary>
/// Keeps the shirt patterns the user owns. The patterns are the shirt textures the player assets
/// hold; ownership is stored by pattern number, which counts from 1 (pattern index 0 is 1).
/// </summary>
public class ShirtPatternManager : MonoBehaviorSingleton<ShirtPatternManager>
{
    const string SHIRTS_TEXTURES_PATH = "PlayerParts/Shirts/Textures/";
    const string GK_SHIRTS_TEXTURES_PATH = "PlayerParts/ShirtsGK/Textures/";

    /// <summary>
    /// The patterns of the user's own kits are always owned, so the kit editor can show them.
    /// </summary>
    public void UpdateDefaultsToUserData()
    {
        UserData ud = Singleton<UserDataManager>.Instance.UserData;

        ud.playerShirtPatterns.Add(ud.shirtPattern + 1);
        ud.gkShirtPatterns.Add(ud.gkShirtPattern + 1);
    }

    public int GetMaxPlayerShirtPatternsCount()
    {
        return MonoBehaviorSingleton<PlayerAssetsLoader>.Instance.LoadAssetsArray<UnityEngine.Texture>(SHIRTS_TEXTURES_PATH, false).Length;
    }

    public int GetMaxGoalkeeperShirtPatternsCount()
    {
        return MonoBehaviorSingleton<PlayerAssetsLoader>.Instance.LoadAssetsArray<UnityEngine.Texture>(GK_SHIRTS_TEXTURES_PATH, false).Length;
    }
}
