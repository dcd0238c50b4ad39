/*
 * Builds player characters by compositing one texture atlas and instantiating prefabs. The shirt
 * texture comes from CreateTeamPlayerShirt (team colors and team emblem) or
 * CreateTeamPlayerShirtFromPlayerData (the player's own colors and the current user's emblem).
 * That shirt is passed as playerShirt into the private CreatePlayer, which picks a prefab by
 * CreationMode, instantiates it and hands off to BuildPlayerTexture. BuildPlayerTexture layers
 * hair, face, limbs, kit, extras and the shirt number onto the shirt, assigns the result to the
 * material, then parents hair, beard, eyebrow, accessory and teeth meshes to the neck bone.
 * Initialize must have loaded the prefabs and the asset loader before any creation call.
 */
using UnityEngine;
using SimpleJSON;
using System.Xml.Serialization;
using Sports.Option;



/// <summary>
/// Singleton factory; the fields below are set once in Initialize and only read afterwards.
/// </summary>
public class PlayerFactory : MonoBehaviorSingleton<PlayerFactory>
{
    #region Player Prefabs
    /// <summary>
    /// Prefab references loaded in Initialize; CreatePlayer chooses among them by CreationMode, the
    /// goalkeeper flag and the tutorial state.
    /// </summary>
    GameObject inGamePlayerPrefab;
    GameObject inGameGoalkeeperPrefab;
    GameObject tutorialGoalkeeperPrefab;
    GameObject editorPlayerPrefab;
    GameObject editorGoalkeeperPrefab;
    GameObject portraitPlayerPrefab;
    PlayerAssetsLoader playerAssetsLoader;
    #endregion

    /// <summary>
    /// Caches the asset loader singleton and loads the six character prefabs by Resources path;
    /// every creation method reads these fields, so this has to run first.
    /// </summary>
    protected override void Initialize()
    {
        playerAssetsLoader = PlayerAssetsLoader.Instance;

        inGamePlayerPrefab = Resources.Load<GameObject>("PlayerParts/Characters/Prefabs/Player");
        inGameGoalkeeperPrefab = Resources.Load<GameObject>("PlayerParts/Characters/Prefabs/Goalkeeper");
        tutorialGoalkeeperPrefab = Resources.Load<GameObject>("PlayerParts/Characters/Prefabs/GoalkeeperTutorial");
        editorPlayerPrefab = Resources.Load<GameObject>("PlayerParts/Characters/Prefabs/PlayerForEditor");
        editorGoalkeeperPrefab = Resources.Load<GameObject>("PlayerParts/Characters/Prefabs/GoalkeeperForEditor");
        portraitPlayerPrefab = Resources.Load<GameObject>("PlayerParts/Characters/Prefabs/PlayerForEditorPortrait");
    }

    #region Create Player Texture
    /*
     *  테스트용 유니폼 생성 함수
     */
    public Texture2D CreateTeamPlayerShirt(TeamData teamData, bool isGoalKeeper = false)
    {
        // Goalkeepers use the separate gk pattern and two gk colors; the stored ints are turned
        // into Color values through ConvertFromInt.
        int shirtPattern = (isGoalKeeper) ? teamData.gkShirtPattern : teamData.shirtPattern;
        Color cShirtTint1 = (isGoalKeeper) ? teamData.gkShirtColor1.ConvertFromInt() : teamData.shirtColor1.ConvertFromInt();
        Color cShirtTint2 = (isGoalKeeper) ? teamData.gkShirtColor2.ConvertFromInt() : teamData.shirtColor2.ConvertFromInt();

        Texture2D playerTemplateTex = playerAssetsLoader.LoadPlayerTexture();
        Texture2D shirtTemplateTex = playerAssetsLoader.LoadShirtTexture(shirtPattern, isGoalKeeper);
        // The pattern is tinted with both colors and then pasted onto the base player template at
        // offset (39, 116); CreateTeamPlayerShirtFromPlayerData uses the same offset, so both
        // methods produce the same atlas layout.
        Texture2D newShirtTemplateTex = shirtTemplateTex.ColorizeMultiply(cShirtTint1, cShirtTint2);
        Texture2D newPlayerTemplateTex = newShirtTemplateTex.Blit(playerTemplateTex, 39, 116);

        // An emblem is only attempted when there is an emblemId or a teamId; for both lookups
        // below, emblemId takes priority over teamId.
        if (!string.IsNullOrEmpty(teamData.emblemId) || !string.IsNullOrEmpty(teamData.teamId))
        {
            Texture2D emblem;
            if (!string.IsNullOrEmpty(teamData.emblemId))
                emblem = EmblemCache.Instance.GetSmallEmblemTexture(teamData.emblemId);
            else
                emblem = EmblemCache.Instance.GetSmallEmblemTexture(teamData.teamId);

            // crash 로그 방지를 위해 IconFactory의 __small 서픽스를 강제 추가
            // emblemCache에서 teamId 일 때를 대비해 emblem_small texture를 불러온다. (임시방편)
            if (emblem == null)
            {
                // On an emblem cache miss, retries through IconFactory with the same id plus the
                // "_small" suffix, e.g. id "abc" becomes "abc_small"; a missing sprite leaves
                // emblem null.
                string _id = teamData.emblemId;
                if (string.IsNullOrEmpty(teamData.emblemId))
                    _id = teamData.teamId;

                Sprite originalEmblem = IconFactory.Instance.GetIcon(_id + "_small");
                emblem = (originalEmblem != null) ? originalEmblem.texture : null;
            }

            // When neither lookup yields a texture, the shirt is returned without an emblem
            // instead of failing.
            if (emblem != null)
            {
                newPlayerTemplateTex = SetEmblem(emblem, newPlayerTemplateTex, teamData.emblemAlignment);
            }
        }
        else
        {
            Debug.LogFormat("teamData.emblem is null or empty. Will not paste emblem on shirt");
        }

        return newPlayerTemplateTex;
    }

    /*
     *  현재 플레이어의 셔츠 정보를 적용해 셔츠를 생성하는 함수
     */
    public Texture2D CreateTeamPlayerShirtFromPlayerData(PlayerAppearance playerDef)
    {
        // Same pipeline as CreateTeamPlayerShirt, but driven by the appearance's own pattern,
        // colors and goalkeeper flag.
        Color cShirtTint1 = playerDef.shirtColor1.ConvertFromInt();
        Color cShirtTint2 = playerDef.shirtColor2.ConvertFromInt();

        Texture2D playerTemplateTex = playerAssetsLoader.LoadPlayerTexture();
        Texture2D shirtTemplateTex = playerAssetsLoader.LoadShirtTexture(playerDef.shirtPattern, playerDef.isGoalKeeper);
        Texture2D newShirtTemplateTex = shirtTemplateTex.ColorizeMultiply(cShirtTint1, cShirtTint2);
        Texture2D newPlayerTemplateTex = newShirtTemplateTex.Blit(playerTemplateTex, 39, 116);
        // The emblem here belongs to the current user, looked up by userId and placed by the
        // user's alignment. It is skipped when the emblem cache is unavailable or has no texture
        // for that id.
        if (EmblemCache.IsAvailable())
        {
            Texture2D userEmblem = EmblemCache.Instance.GetSmallEmblemTexture(UserDataManager.Instance.UserData.userId.ToString());
            if (userEmblem != null)
                newPlayerTemplateTex = SetEmblem(userEmblem, newPlayerTemplateTex, UserDataManager.Instance.UserData.emblemAlignment);
        }

        return newPlayerTemplateTex;
    }
    
    /**
     * @bief 엠블럼을 셔츠 텍스쳐에 붙임.
     * @return 엠블럼이 붙은 텍스쳐 파일.
     */
    public Texture2D SetEmblem(Texture emblemTex, Texture2D playerTex, EmblemAlignment alignment = EmblemAlignment.Left)
    {
        // None returns the input texture unchanged, so no emblem is drawn.
        if (alignment == EmblemAlignment.None)
        {
            return playerTex;
        }

        // Only x and y of this rect reach BlitAlphaBlend; the 28x28 size is not passed on. Left
        // maps to (108, 224), Right to (108, 178), and any other alignment, the centre, to (88,
        // 204).
        Rect dstRect;

        // 왼쪽
        if (alignment == EmblemAlignment.Left)
        {
            dstRect = new Rect(108, 224, 28, 28);
        }
            // 오른쪽
        else if (alignment == EmblemAlignment.Right)
        {
            dstRect = new Rect(108, 178, 28, 28);
        }
        // 중앙
        else
        {
            dstRect = new Rect(88, 204, 28, 28);
        }

        return emblemTex.BlitAlphaBlend(playerTex, (int)dstRect.x, (int)dstRect.y);
    }

    /*////////////////////////
     *  For 내 플레이어 변경 팝업창
     *////////////////////////
    GameObject CreatePlayer(PlayerAppearance playerAppearance, bool isGoalKeeper, Texture2D playerShirt, CreationMode creationMode)
    {
        // Shared by the game and editor paths. The appearance is first adjusted for the mode, then
        // a prefab is chosen, instantiated and dressed by BuildPlayerTexture.
        GameObject playerObject = null;
        GameObject playerPrefab = null;
        bool isUIMode = false;

        // Reassigned to the adjusted appearance, so everything below, including pid and every part
        // number and color, uses the per-mode values.
        playerAppearance = ProjectConfigConstants.ConfigAppearance(playerAppearance, creationMode);

        // 어떤 생성모드냐에 따라 load될 프리팹이 달라진다.

        //
        // In Game Mode
        //
        if (creationMode == CreationMode.FOR_GAME)
        {
            // In game, goalkeepers use the tutorial prefab while TutorialManager reports an active
            // tutorial, and the normal goalkeeper prefab otherwise; outfield players always use
            // the in-game player prefab.
            if (isGoalKeeper)
            {
                if (TutorialManager.Instance.IsActive()) // In Tutorial Mode
                    playerPrefab = this.tutorialGoalkeeperPrefab;
                else
                    playerPrefab = this.inGameGoalkeeperPrefab;
            }
            else
            {
                playerPrefab = this.inGamePlayerPrefab;
            }
        }
        //
        // In Editor/Shop Mode
        //
        else if (creationMode == CreationMode.FOR_UI)
        {
            // Editor/shop mode and portrait mode both count as UI mode, which gets the extra parts
            // setup and the attitude animation below.
            isUIMode = true;
            playerPrefab = (isGoalKeeper == false ? this.editorPlayerPrefab : this.editorGoalkeeperPrefab);
        }
        //
        // In Portrait Mode
        //
        else
        {
            // Any mode other than FOR_GAME and FOR_UI falls through to the portrait prefab, and
            // this applies to goalkeepers too.
            isUIMode = true;
            playerPrefab = portraitPlayerPrefab;
        }


        playerObject = GameObject.Instantiate(playerPrefab);
        // e.g. pid 1234 produces the object name "1234 (appearanceId)".
        playerObject.name = playerAppearance.pid + " (appearanceId)";

        SkinnedMeshRenderer render = playerObject.GetComponentInChildren<SkinnedMeshRenderer>();
        // Reading Renderer.material creates a per-instance copy, so composing this player's
        // texture does not change other players that share the prefab material.
        Material material = render.material;

        if (isUIMode)
        {
            // Treats the prefab's first child as the rig root; the neck bone lookup below relies
            // on the same child.
            PlayerPartsFactory.Instance.SetNewPlayer(playerObject.transform.GetChild(0), render);

            PlayerUIAttitude attitude = playerObject.GetComponentInChildren<PlayerUIAttitude>();

            if (attitude != null)
            {
                // The attitude component is optional; prefabs without it skip the animation load.
                attitude.LoadAttitudeAnimation(playerAppearance.pid); //선수 태도 업데이트
            }
        }

        // Found by name under the first child; every head attachment built in BuildPlayerTexture
        // is parented here.
        Transform attachProxyBone = playerObject.transform.GetChild(0).Find("Character1_Neck");

        BuildPlayerTexture(playerAppearance, material, playerShirt, attachProxyBone);
        // The same material instance is set back as the shared material, so the mesh renders with
        // the atlas built above.
        playerObject.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = material;

        return playerObject;
    }

    GameObject CreatePlayer(PlayerDataProps playerData, bool isGoalKeeper, Texture2D playerShirt, CreationMode creationMode)
    {
        
        // Converts the props to an appearance and delegates, so both overloads share one creation
        // path.
        var playerDef = playerData.GetPlayerAppearanceDef();
        
        GameObject playerObject = this.CreatePlayer(playerDef, isGoalKeeper, playerShirt, creationMode);
        return playerObject;
    }

    /*///////////////////////////
     *   For 게임 몰입 씬 
    ///////////////////////////*/
    public PlayerLogic CreatePlayerFromPlayerDataForGame(PlayerDataProps playerData, bool isGoalKeeper, Texture2D playerShirt, Team team)
    {
        // Always created in FOR_GAME mode. Left-side players get tag Team1 and layer 12; all
        // others get Team2 and layer 13.
        GameObject playerObject = this.CreatePlayer(playerData, isGoalKeeper, playerShirt, CreationMode.FOR_GAME);
        playerObject.tag = ((team.GetTeamSide() == TeamSide.LEFT) ? "Team1" : "Team2");
        playerObject.layer = ((team.GetTeamSide() == TeamSide.LEFT) ? 12 : 13);

        PlayerLogic playerLogic = playerObject.GetComponent<PlayerLogic>();
        // The game prefab is expected to carry a PlayerLogic component, which receives the
        // original props, the team and the goalkeeper flag.
        playerLogic.SetPlayerData(playerData, team, isGoalKeeper);
        return playerLogic;
    }

    /*//////////////////////
     *   For 내 플레이어 씬
    //////////////////////*/
    public GameObject CreatePlayerFromPlayerDataForEditor(PlayerAppearance playerDef, bool isGoalKeeper, TeamData teamDef = null, CreationMode creationMode = CreationMode.FOR_UI)
    {
        Texture2D playerShirt;        
        // With team data, the shirt uses team or gk team colors, chosen by playerDef.isGoalKeeper
        // rather than the isGoalKeeper argument. Without team data, the player's own shirt and the
        // user's emblem are used.
        playerShirt = (teamDef != null) ? CreateTeamPlayerShirt(teamDef, playerDef.isGoalKeeper) : CreateTeamPlayerShirtFromPlayerData(playerDef);

        if (teamDef != null)
        {
            // Team socks and shorts colors are written into playerDef before CreatePlayer runs, so
            // BuildPlayerTexture tints those parts with the team's colors.
            playerDef.socksColor = teamDef.socksColor;
            playerDef.shortsColor = teamDef.shortColor;
        }

        GameObject playerObject = this.CreatePlayer(playerDef, isGoalKeeper, playerShirt, creationMode);
        return playerObject;
    }

    
    /////////////////////////////////////////////////////////////////////////////
    // Parts Picking
    /////////////////////////////////////////////////////////////////////////////
    void BuildPlayerTexture(PlayerAppearance playerDef, Material playerMat, Texture2D playerShirt, Transform attachProxyBone)
    {

        // 머리카락 부착
        Texture2D hairTex = null;
        // Every Blit call below takes the accumulated atlas as its target, and its result replaces
        // playerShirt, so later layers are drawn over earlier ones and the call order decides any
        // overlap. Hair is optional: a number of zero or less, or a missing asset, leaves it out.
        if (playerDef.hairNum > 0)
        {
            hairTex = playerAssetsLoader.LoadNumberedAsset<Texture2D>
                ("PlayerParts/Hairs/Textures/", "Hair", playerDef.hairNum);
        }

        if (hairTex != null)
        {
            Texture2D hairColor = hairTex.ColorizeMultiply(playerDef.hairColor.ConvertFromInt());
            playerShirt = hairColor.Blit(playerShirt, 0, 0);
        }

        // 수염 부착
        if (!playerDef.isFemale)
        {
            Texture2D beardTex = null;
            if (playerDef.beardNum > 0)
            {
                beardTex = playerAssetsLoader.LoadNumberedAsset<Texture2D>
                    ("PlayerParts/Beards/Textures/", "Beard", playerDef.beardNum);
            }

            if (beardTex != null)
            {
                Texture2D beardColor = beardTex.ColorizeMultiply(playerDef.beardColor.ConvertFromInt());
                playerShirt = beardColor.Blit(playerShirt, 456, 233);
            }
        }

        // 머리 부착
        Texture2D headTex = playerAssetsLoader.HeadTexture.ColorizeMultiply(playerDef.skinColor.ConvertFromInt());
        // Head and arms share the skin color tint.
        playerShirt = headTex.Blit(playerShirt, 273, 78);

        // 팔 부착
        Texture2D armsTex = playerAssetsLoader.ArmsTexture.ColorizeMultiply(playerDef.skinColor.ConvertFromInt());
        playerShirt = armsTex.Blit(playerShirt, 156, 0);

        // 바지 부착
        Texture2D shortsTex = playerAssetsLoader.ShortsTexture.ColorizeMultiply(playerDef.shortsColor.ConvertFromInt());
        playerShirt = shortsTex.Blit(playerShirt, 312, 0);

        // 양말 부착
        Texture2D socksTex = playerAssetsLoader.SocksTexture.ColorizeMultiply(playerDef.socksColor.ConvertFromInt());
        playerShirt = socksTex.Blit(playerShirt, 156, 78);

        // 신발 부착
        Texture2D shoesTex = playerAssetsLoader.ShoesTexture.ColorizeMultiply(playerDef.shoesColor.ConvertFromInt());
        // Shoes use BlitAlpha, and the eyes below use BlitAlphaBlend with a false flag; every
        // other part uses plain Blit.
        playerShirt = shoesTex.BlitAlpha(playerShirt, 0, 154);

        // 눈썹 부착
        Texture2D eyebrowsTex = playerAssetsLoader.EyebrowsTexture.ColorizeMultiply(playerDef.eyebrowsColor.ConvertFromInt());
        playerShirt = eyebrowsTex.Blit(playerShirt, 0, 117);

        // 눈 부착
        Texture2D eyeTex = playerAssetsLoader.EyeTexture.ColorizeMultiply(playerDef.eyeColor.ConvertFromInt());
        playerShirt = eyeTex.BlitAlphaBlend(playerShirt, 487, 183, false);

        // 장갑 부착
        if (playerDef.isGoalKeeper)
        {
            // Gloves are drawn only when the appearance marks a goalkeeper.
            Texture2D glovesTex = playerAssetsLoader.GlovesTexture.ColorizeMultiply(playerDef.glovesColor.ConvertFromInt());
            playerShirt = glovesTex.Blit(playerShirt, 457, 77);
        }

        // 머리띠 부착
        Texture2D attachTex;
        // An accessory number above zero draws its tinted texture at (464, 0); the mesh with the
        // same number is attached further down.
        if (playerDef.attachNum > 0)
        {
            attachTex = playerAssetsLoader.LoadNumberedAsset<Texture2D>
                ("PlayerParts/Attachs/Textures/", "Attach", playerDef.attachNum);

            Texture2D attachColor = attachTex.ColorizeMultiply(playerDef.attachColor.ConvertFromInt());
            playerShirt = attachColor.Blit(playerShirt, 464, 0);
        }


        // 셔츠 번호
        int numPosY;

        // 1자리수
        if (playerDef.playerNum <= 9)
        {
            // A single digit is vertically centred in SHIRT_AREA as y = area.y + (area.height -
            // digit height) / 2, truncated to int. e.g. area y 100, height 60 and a 20-pixel-high
            // digit give 100 + 20 = 120.
            int num = playerDef.playerNum;
            numPosY = (int)(ProjectConfigConstants.SHIRT_AREA.y + (ProjectConfigConstants.SHIRT_AREA.height - ShirtNumberInfo.rectValues[num].height) / 2f);
            playerShirt = playerAssetsLoader.ShirtNumbersTex.BlitAlphaBlend(
                playerShirt
                , (int)ProjectConfigConstants.SHIRT_AREA.x
                , numPosY
                , ShirtNumberInfo.rectValues[num]);
        }
        // 2자리수
        else 
        {
            
            // Two digits are split into tens and ones, e.g. 23 gives 2 and 3. Their heights are
            // summed before centring, so with the same 60-high area and two 20-high digits, y
            // becomes 100 + 10 = 110.
            int numArr1 = playerDef.playerNum / 10;
            int numArr2 = playerDef.playerNum - numArr1 * 10;

            numPosY = (int)(ProjectConfigConstants.SHIRT_AREA.y + (ProjectConfigConstants.SHIRT_AREA.height - (ShirtNumberInfo.rectValues[numArr1].height + ShirtNumberInfo.rectValues[numArr2].height)) / 2f);
            playerShirt = playerAssetsLoader.ShirtNumbersTex.BlitAlphaBlend(
                playerShirt
                , (int)ProjectConfigConstants.SHIRT_AREA.x
                , numPosY
                , ShirtNumberInfo.rectValues[numArr1]
                , ShirtNumberInfo.rectValues[numArr2]);
        }


        // The finished atlas becomes the material's texture before any mesh is attached, and the
        // hair, beard, eyebrow and accessory meshes below all share this material.
        playerMat.mainTexture = playerShirt;

        GameObject attachObject;

        // 머리카락 부착
        GameObject hairAttach = null;
        if (playerDef.hairNum > 0)
        {
            // Each attachment follows the same steps: load the numbered mesh prefab, instantiate
            // it, parent it to the neck bone with zero local position and identity rotation so it
            // follows the head, keep the prefab's name, and give its first MeshRenderer, inactive
            // ones included, the player material.
            attachObject = playerAssetsLoader.LoadNumberedAsset<GameObject>
                ("PlayerParts/Hairs/Meshes/", "Hair", playerDef.hairNum);

            if (attachObject != null)
            {
                hairAttach = GameObject.Instantiate(attachObject);
                hairAttach.transform.SetParent(attachProxyBone);

                hairAttach.transform.localPosition = Vector3.zero;
                hairAttach.transform.localRotation = Quaternion.identity;

                hairAttach.name = attachObject.name;
                hairAttach.GetComponentInChildren<MeshRenderer>(true).sharedMaterial = playerMat;
                hairAttach.SetActive(true);
            }
        }

        // 수염 부착
        GameObject beardAttach = null;
        if (playerDef.beardNum > 0)
        {
            attachObject = playerAssetsLoader.LoadNumberedAsset<GameObject>
                ("PlayerParts/Beards/Meshes/", "Beard", playerDef.beardNum);

            if (attachObject != null)
            {
                beardAttach = GameObject.Instantiate(attachObject);
                beardAttach.transform.SetParent(attachProxyBone);

                beardAttach.transform.localPosition = Vector3.zero;
                beardAttach.transform.localRotation = Quaternion.identity;

                beardAttach.name = attachObject.name;
                beardAttach.GetComponentInChildren<MeshRenderer>(true).sharedMaterial = playerMat;
                beardAttach.SetActive(true);
            }
        }


        // 눈썹 부착
        GameObject eyeBrowsAttach = null;
        if (playerDef.eyebrowsNum > 0)
        {
            attachObject = playerAssetsLoader.LoadNumberedAsset<GameObject>
                ("PlayerParts/Eyebrows/Meshes/", "Eyebrows", playerDef.eyebrowsNum);

            if (attachObject != null)
            {
                eyeBrowsAttach = GameObject.Instantiate(attachObject);
                eyeBrowsAttach.transform.SetParent(attachProxyBone);

                eyeBrowsAttach.transform.localPosition = Vector3.zero;
                eyeBrowsAttach.transform.localRotation = Quaternion.identity;

                eyeBrowsAttach.name = attachObject.name;
                eyeBrowsAttach.GetComponentInChildren<MeshRenderer>(true).sharedMaterial = playerMat;
                eyeBrowsAttach.SetActive(true);
            }
        }

        // 머리띠 부착
        if (playerDef.attachNum > 0)
        {
            GameObject attachAttach = null;
            attachObject = playerAssetsLoader.LoadNumberedAsset<GameObject>
                ("PlayerParts/Attachs/Meshes/", "Attach", playerDef.attachNum);

            if (attachObject != null)
            {
                attachAttach = GameObject.Instantiate(attachObject);
                attachAttach.transform.SetParent(attachProxyBone);

                attachAttach.transform.localPosition = Vector3.zero;
                attachAttach.transform.localRotation = Quaternion.identity;

                attachAttach.name = attachObject.name;
                attachAttach.GetComponentInChildren<MeshRenderer>(true).sharedMaterial = playerMat;
                attachAttach.SetActive(true);
            }
        }

        // 치아 붙이기
        if (playerDef.hasTeeth)
        {
            GameObject teethAttach = null;
            // Teeth always use asset number 1 and keep the prefab's own material, since no
            // renderer is reassigned for them.
            attachObject = playerAssetsLoader.LoadNumberedAsset<GameObject>
                ("PlayerParts/Teeth/Meshes/", "Teeth", 1);

            if (attachObject != null)
            {
                teethAttach = GameObject.Instantiate(attachObject);
                teethAttach.transform.SetParent(attachProxyBone);

                teethAttach.transform.localPosition = Vector3.zero;
                teethAttach.transform.localRotation = Quaternion.identity;

                teethAttach.name = attachObject.name;
                teethAttach.SetActive(true);
            }
        }
    }
    #endregion
}
