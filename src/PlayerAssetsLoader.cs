using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the art a player's look is built from: the base textures of the body atlas (tinted by the
/// callers) and the numbered hair, beard, accessory, eyebrow and shirt assets. Which numbered
/// assets exist is read from the PlayerAssets list in Resources, one list of asset names per
/// folder, so a number that is not there loads as null, as a missing asset does.
/// </summary>
public class PlayerAssetsLoader : MonoBehaviorSingleton<PlayerAssetsLoader>
{
    const string ASSETS_LIST_PATH = "PlayerParts/PlayerAssets";
    const string CHARACTER_TEXTURES_PATH = "PlayerParts/Characters/Textures/";
    const string SHIRTS_TEXTURES_PATH = "PlayerParts/Shirts/Textures/";
    const string GK_SHIRTS_TEXTURES_PATH = "PlayerParts/ShirtsGK/Textures/";

    [Serializable]
    class AssetsFolder
    {
        public string path;
        public string[] assets;
    }

    [Serializable]
    class AssetsList
    {
        public AssetsFolder[] folders;
    }

    Dictionary<string, string[]> folders;

    public Texture2D HeadTexture { get; private set; }
    public Texture2D ArmsTexture { get; private set; }
    public Texture2D EyeTexture { get; private set; }
    public Texture2D EyebrowsTexture { get; private set; }
    public Texture2D ShortsTexture { get; private set; }
    public Texture2D SocksTexture { get; private set; }
    public Texture2D ShoesTexture { get; private set; }
    public Texture2D GlovesTexture { get; private set; }
    public Texture2D ShirtNumbersTex { get; private set; }

    protected override void Initialize()
    {
        folders = new Dictionary<string, string[]>();
        TextAsset listAsset = Resources.Load<TextAsset>(ASSETS_LIST_PATH);
        if (listAsset != null)
        {
            AssetsList list = JsonUtility.FromJson<AssetsList>(listAsset.text);
            for (int i = 0; i < list.folders.Length; i++)
            {
                folders[list.folders[i].path] = list.folders[i].assets;
            }
        }

        HeadTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Head");
        ArmsTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Arms");
        EyeTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Eye");
        EyebrowsTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Eyebrows");
        ShortsTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Shorts");
        SocksTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Socks");
        ShoesTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Shoes");
        GlovesTexture = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Gloves");
        ShirtNumbersTex = Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "ShirtNumbers");
    }

    /// <summary>
    /// The whole body atlas every player texture starts from.
    /// </summary>
    public Texture2D LoadPlayerTexture()
    {
        return Resources.Load<Texture2D>(CHARACTER_TEXTURES_PATH + "Player");
    }

    /// <summary>
    /// Patterns count from 0 while the files count from 1, so pattern 0 is "Shirt01".
    /// </summary>
    public Texture2D LoadShirtTexture(int shirtPattern, bool isGoalKeeper)
    {
        if (isGoalKeeper)
            return LoadNumberedAsset<Texture2D>(GK_SHIRTS_TEXTURES_PATH, "ShirtGK", shirtPattern + 1);

        return LoadNumberedAsset<Texture2D>(SHIRTS_TEXTURES_PATH, "Shirt", shirtPattern + 1);
    }

    /// <summary>
    /// Loads "path + name + two-digit number", e.g. "PlayerParts/Hairs/Meshes/Hair03"; null when
    /// the folder holds no such asset.
    /// </summary>
    public T LoadNumberedAsset<T>(string path, string name, int num) where T : UnityEngine.Object
    {
        string assetName = name + num.ToString("00");
        string[] assets;
        if (!folders.TryGetValue(path, out assets) || Array.IndexOf(assets, assetName) < 0)
            return null;

        return Resources.Load<T>(path + assetName);
    }

    /// <summary>
    /// Every asset of a folder in order. With addEmptyFirst, slot 0 is left null for "none", so a
    /// part's number is also its index (Hair01 at 1).
    /// </summary>
    public T[] LoadAssetsArray<T>(string path, bool addEmptyFirst = true) where T : UnityEngine.Object
    {
        string[] assets;
        if (!folders.TryGetValue(path, out assets))
            assets = new string[0];

        int first = addEmptyFirst ? 1 : 0;
        T[] result = new T[assets.Length + first];
        for (int i = 0; i < assets.Length; i++)
        {
            result[i + first] = Resources.Load<T>(path + assets[i]);
        }

        return result;
    }
}
