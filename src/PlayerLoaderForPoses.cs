/*
 * Dresses an already built character in a player's appearance for pose viewing. Init, called from
 * Start, sets the animator's pose integer and prepares the PlayerParts component. On the first
 * Update, the appearance for playerId is requested from BlackLord, and the callback applies it
 * part by part through PlayerParts, tinting each texture with its stored color.
 */
using UnityEngine;
using SimpleJSON;

public class PlayerLoaderForPoses : MonoBehaviour
{
    public string playerId;
    public int poseNum = 10;
    public Texture playerNumbersTex;     //셔츠 번호 텍스쳐

    /// <summary>
    /// Counts Update calls so that the load is triggered once, on the first frame after Start.
    /// </summary>
    int frameCounter = 0;
    PlayerParts playerParts;
    PlayerAssetsLoader playerAssetsLoader;
    Texture2D tex;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        playerParts = GetComponent<PlayerParts>();
        playerAssetsLoader = PlayerAssetsLoader.Instance;

        var animator = GetComponent<Animator>();
        // The pose index set in the Inspector, 10 unless changed, selects the animation through
        // the "pose" parameter.
        animator.SetInteger("pose", poseNum);

        playerParts.InitForDevsEditors();
    }

    void Update()
    {
        frameCounter++;
        if (frameCounter == 1)
            LoadPlayerFromBlackLord();
    }

    #region Load Player Data
    public void LoadPlayerFromBlackLord()
    {
        // Asynchronous: the appearance arrives in the callback. A false result only logs a warning
        // and leaves the current look unchanged.
        BlackLord.Instance.GetPlayerData(playerId, (bool res, PlayerAppearance pd) => {
            if (res)
            {
                SetPlayerData(pd);
            }
            else
            {
                Debug.LogWarning("GetPlayerData returns false. Player not found?");
            }
        });
    }

    /// <summary>
    /// Hair, beard and accessory are removed and recreated before tinting, because their textures
    /// are read from the newly created part. The shared tex field is reused at each step and ends
    /// up holding the gloves texture.
    /// </summary>
    void SetPlayerData(PlayerAppearance pd)
    {
        // 헤어
        playerParts.RemoveCurrentHair();
        playerParts.CreateNewHair(pd.hairNum);
        tex = playerParts.GetHairTexture().ColorizeMultiply(pd.hairColor.ConvertFromInt());
        playerParts.SetHairTexture(tex);

        // 수염
        playerParts.RemoveCurrentBeard();
        playerParts.CreateNewBeard(pd.beardNum);
        tex = playerParts.GetBeardTexture().ColorizeMultiply(pd.beardColor.ConvertFromInt());
        playerParts.SetBeardTexture(tex);

        // 눈
        tex = playerAssetsLoader.EyeTexture.ColorizeMultiply(pd.eyeColor.ConvertFromInt());
        playerParts.SetEyeTexture(tex);

        // 머리, 팔
        Texture2D headTex = playerAssetsLoader.HeadTexture.ColorizeMultiply(pd.skinColor.ConvertFromInt());
        Texture2D armsTex = playerAssetsLoader.ArmsTexture.ColorizeMultiply(pd.skinColor.ConvertFromInt());
        playerParts.SetHeadAndArmsTexture(headTex, armsTex);

        // 셔츠
        SetPattern(pd, pd.shirtPattern);

        // 눈썹
        tex = playerAssetsLoader.EyebrowsTexture.ColorizeMultiply(pd.eyebrowsColor.ConvertFromInt());
        playerParts.SetEyebrowsTexture(tex);

        // 반바지
        tex = playerAssetsLoader.ShortsTexture.ColorizeMultiply(pd.shortsColor.ConvertFromInt());
        playerParts.SetShortsTexture(tex);

        // 양말
        tex = playerAssetsLoader.SocksTexture.ColorizeMultiply(pd.socksColor.ConvertFromInt());
        playerParts.SetSocksTexture(tex);

        // 신발
        tex = playerAssetsLoader.ShoesTexture.ColorizeMultiply(pd.shoesColor.ConvertFromInt());
        playerParts.SetShoesTexture(tex);

        // 골키퍼 장갑
        if (pd.isGoalKeeper)
            playerParts.SetMeshGoalKeeper();
        else
            playerParts.SetMeshPlayer();

        // 치아
        if (pd.hasTeeth)
            playerParts.EnableTeeth();
        else
            playerParts.DisableTeeth();

        // 액세서리
        playerParts.RemoveCurrentAttach();
        playerParts.CreateNewAttach(pd.attachNum);
        tex = playerParts.GetAttachTexture().ColorizeMultiply(pd.attachColor.ConvertFromInt());
        playerParts.SetAttachTexture(tex);

        // 장갑
        tex = playerAssetsLoader.GlovesTexture.ColorizeMultiply(pd.glovesColor.ConvertFromInt());
        // Gloves are tinted and applied whether or not the player is a goalkeeper.
        playerParts.SetGlovesTexture(tex);
    }
    #endregion

    #region for shirt texture
    //네이밍 주의! 패턴 인덱스
    public void SetPattern(PlayerAppearance pd, int patternIdx)
    {
        // The pattern texture is tinted with both shirt colors and applied. The player number is
        // then written as a string using playerNumbersTex, and the numbered result is applied to
        // the model.
        tex = playerParts.GetShirtTexture(patternIdx, pd.isGoalKeeper)
            .ColorizeMultiply(pd.shirtColor1.ConvertFromInt(), pd.shirtColor2.ConvertFromInt());
        Texture2D numberedShirtTex = playerParts.SetShirtTexture(patternIdx, tex);          //셔츠 텍스쳐 입히기.
        numberedShirtTex = playerParts.SetShirtNumber(pd.playerNum.ToString(), playerNumbersTex, numberedShirtTex);
        playerParts.ApplyTexture(numberedShirtTex);
    }
    #endregion
}
