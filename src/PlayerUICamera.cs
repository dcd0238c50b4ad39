/*
 * Builds and shows 3D player models for UI views and portrait renders, keeping a reusable
 * goalkeeper and outfield player plus one model made on request. LoadCachedPlayers picks a random
 * goalkeeper and outfield player from the user's data and builds each twice: a FOR_UI model and a
 * FOR_PORTRAIT_SHIRT variant with hair and beard set to 0. Every model sits at the origin of
 * playerUIParent on the PlayerUI layer. The show methods hide all models, activate one, hand it to
 * PlayerPartsFactory and enable the matching camera. LoadCachedPlayers has to run before the
 * cached show, texture and replace methods, which dereference the cached objects directly.
 */
using UnityEngine;

public class PlayerUICamera : MonoBehaviorSingleton<PlayerUICamera>
{
    /// <summary>
    /// Shirt numbers of the cached goalkeeper and outfield player, set whenever those models are
    /// built and turned into strings by UpdateShirtPlayersTexture.
    /// </summary>
    public static int cachedGKNumber = 0;
    public static int cachedPlayerNumber = 0;
    public GameObject cameraUI;
    public GameObject cameraPortrait;
    public Transform playerUIParent;
    public PlayerInfoRotator playerInfoRotator;

    /// <summary>
    /// Holds the layer index from NameToLayer, not a bit mask; ChangeLayer assigns it to each
    /// object's layer.
    /// </summary>
    LayerMask layerMask;

    GameObject cachedGK;
    GameObject cachedPlayer;
    /// <summary>
    /// Pid of the model in nonCachedPlayer, which CreateAndShowPlayer compares to decide whether
    /// that model can be reused.
    /// </summary>
    string nonCachedPlayerId = string.Empty;
    GameObject nonCachedPlayer;
    SkinnedMeshRenderer cachedGKMeshRenderer;
    SkinnedMeshRenderer cachedPlayerMeshRenderer;
    PlayerAppearance cachedPlayerAppearance;

    GameObject cachedShirtGK;
    GameObject cachedShirtPlayer;
    SkinnedMeshRenderer cachedShirtGKMeshRenderer;
    SkinnedMeshRenderer cachedShirtPlayerMeshRenderer;
    PlayerAppearance cachedGkAppearance;

    UserData userData;
    TeamData teamData;

    protected override void Initialize()
    {
        layerMask = LayerMask.NameToLayer("PlayerUI");
        userData = UserDataManager.Instance.UserData;
    }

    public void LoadCachedPlayers()
    {
        if (userData == null)
        {
            // Fetches userData here if it was still null after Initialize.
            userData = UserDataManager.Instance.UserData;
        }
        teamData = userData.GetTeamData(TeamDefaultSlot.MAIN);

        // The FOR_UI models are built first, so they keep the hair and beard that the zeroing
        // below removes before the shirt variants are built from the same appearance objects.
        LoadCachedGK();
        LoadCachedPlayer();

        cachedGK.SetActive(false);
        cachedPlayer.SetActive(false);

        cachedGkAppearance.hairNum = 0;
        cachedGkAppearance.beardNum = 0;

        cachedShirtGK = PlayerFactory.Instance.CreatePlayerFromPlayerDataForEditor(
            cachedGkAppearance,
            true,
            teamData,
            CreationMode.FOR_PORTRAIT_SHIRT);
        cachedShirtGK.transform.SetParent(playerUIParent);
        cachedShirtGK.transform.localPosition = Vector3.zero;
        cachedShirtGK.transform.localScale = Vector3.one;
        ChangeLayer(cachedShirtGK);
        cachedShirtGKMeshRenderer = cachedShirtGK.GetComponentInChildren<SkinnedMeshRenderer>();


        cachedPlayerAppearance.hairNum = 0;
        cachedPlayerAppearance.beardNum = 0;

        cachedShirtPlayer = PlayerFactory.Instance.CreatePlayerFromPlayerDataForEditor(
            cachedPlayerAppearance,
                false,
                teamData,
            CreationMode.FOR_PORTRAIT_SHIRT);
        cachedShirtPlayer.transform.SetParent(playerUIParent);
        cachedShirtPlayer.transform.localPosition = Vector3.zero;
        cachedShirtPlayer.transform.localScale = Vector3.one;
        ChangeLayer(cachedShirtPlayer);
        cachedShirtPlayerMeshRenderer = cachedShirtPlayer.GetComponentInChildren<SkinnedMeshRenderer>();

        // All four cached models start hidden; the show methods activate one at a time.
        cachedShirtGK.SetActive(false);
        cachedShirtPlayer.SetActive(false);
    }

    void LoadCachedPlayer()
    {
        // Each call makes a new random pick, so a rebuild from CheckAndReplaceCachedPlayers may
        // show another player; the static number follows the new pick.
        cachedPlayerAppearance = userData.GetRandomOutfieldPlayer().GetClone();
        cachedPlayerNumber = cachedPlayerAppearance.playerNum;
        cachedPlayer = PlayerFactory.Instance.CreatePlayerFromPlayerDataForEditor(
            cachedPlayerAppearance,
            false,
            teamData,
            CreationMode.FOR_UI);
        cachedPlayer.transform.SetParent(playerUIParent);
        cachedPlayer.transform.localPosition = Vector3.zero;
        cachedPlayer.transform.localScale = Vector3.one;
        // ChangeLayer recurses, so every child mesh lands on the PlayerUI layer as well.
        ChangeLayer(cachedPlayer);
        cachedPlayerMeshRenderer = cachedPlayer.GetComponentInChildren<SkinnedMeshRenderer>();
    }

    void LoadCachedGK()
    {
        cachedGkAppearance = userData.GetRandomGoalkeeper().GetClone();
        cachedGKNumber = cachedGkAppearance.playerNum;
        cachedGK = PlayerFactory.Instance.CreatePlayerFromPlayerDataForEditor(
            cachedGkAppearance,
            true,
            teamData,
            CreationMode.FOR_UI);
        cachedGK.transform.SetParent(playerUIParent);
        cachedGK.transform.localPosition = Vector3.zero;
        cachedGK.transform.localScale = Vector3.one;
        ChangeLayer(cachedGK);
        cachedGKMeshRenderer = cachedGK.GetComponentInChildren<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// Hides the four cached objects and the on-demand player, so the model shown next is the only
    /// one in view.
    /// </summary>
    void HideModels()
    {
        if (nonCachedPlayer != null) nonCachedPlayer.SetActive(false);
        if (cachedShirtGK != null) cachedShirtGK.SetActive(false);
        if (cachedShirtPlayer != null) cachedShirtPlayer.SetActive(false);
        if (cachedGK != null) cachedGK.SetActive(false);
        if (cachedPlayer != null) cachedPlayer.SetActive(false);
    }

    /// <summary>
    /// Hides every model first so only one is in view, then points PlayerPartsFactory at the shown
    /// one before switching cameras.
    /// </summary>
    public void ShowCachedGK(CreationMode creationMode = CreationMode.FOR_UI)
    {
        playerInfoRotator.ResetRotation();
        HideModels();

        if (creationMode == CreationMode.FOR_PORTRAIT_SHIRT)
        {
            cachedShirtGK.SetActive(true);
            // GetChild(0) is passed as the player root, together with the renderer stored when the
            // model was built.
            PlayerPartsFactory.Instance.SetNewPlayer(cachedShirtGK.transform.GetChild(0), cachedShirtGKMeshRenderer);
        }
        else
        {
            cachedGK.SetActive(true);
            PlayerPartsFactory.Instance.SetNewPlayer(cachedGK.transform.GetChild(0), cachedGKMeshRenderer);
        }

        ActivateCamera(creationMode);
    }

    /// <summary>
    /// Same steps as ShowCachedGK for the outfield player: any mode other than FOR_PORTRAIT_SHIRT
    /// shows the FOR_UI model, and the camera follows the mode, so FOR_PORTRAIT shows the FOR_UI
    /// model through the portrait camera.
    /// </summary>
    public void ShowCachedPlayer(CreationMode creationMode = CreationMode.FOR_UI)
    {
        playerInfoRotator.ResetRotation();
        HideModels();

        if (creationMode == CreationMode.FOR_PORTRAIT_SHIRT)
        {
            cachedShirtPlayer.SetActive(true);
            PlayerPartsFactory.Instance.SetNewPlayer(cachedShirtPlayer.transform.GetChild(0), cachedShirtPlayerMeshRenderer);
        }
        else
        {
            cachedPlayer.SetActive(true);
            PlayerPartsFactory.Instance.SetNewPlayer(cachedPlayer.transform.GetChild(0), cachedPlayerMeshRenderer);
        }

        ActivateCamera(creationMode);
    }

    /// <summary>
    /// Re-applies the main team's shirt to both shirt variants. Each ApplyFullShirtTexture call
    /// comes right after the SetNewPlayer for the model it paints, with isGoalKeeper and the number
    /// matching that model. PlayerPartsFactory is left pointed at the goalkeeper shirt.
    /// </summary>
    public void UpdateShirtPlayersTexture()
    {
        TeamData teamData = UserDataManager.Instance.UserData.GetTeamData(TeamDefaultSlot.MAIN);

        PlayerPartsFactory.Instance.SetNewPlayer(cachedShirtPlayer.transform.GetChild(0), cachedShirtPlayerMeshRenderer);
        PlayerPartsFactory.Instance.ApplyFullShirtTexture(teamData, false, cachedPlayerNumber.ToString());
        PlayerPartsFactory.Instance.SetNewPlayer(cachedShirtGK.transform.GetChild(0), cachedShirtGKMeshRenderer);
        PlayerPartsFactory.Instance.ApplyFullShirtTexture(teamData, true, cachedGKNumber.ToString());
    }

    /// <summary>
    /// Shows a model for any appearance. The reuse test compares only the pid, so a second call
    /// with the same pid but another team or creationMode shows the model built the first time.
    /// Unlike the cached show methods, it doesn't call PlayerPartsFactory.SetNewPlayer.
    /// </summary>
    public void CreateAndShowPlayer(PlayerAppearance playerAppearanceDef, TeamData teamDef = null, CreationMode creationMode = CreationMode.FOR_UI)
    {
        playerInfoRotator.ResetRotation();
        HideModels();
        // Check if previous player has same id
        if (StringUtil.Compare(playerAppearanceDef.pid, nonCachedPlayerId) == 0)
        {
            nonCachedPlayer.SetActive(true);
        }
        else
        {
            // Destroy old non cached player if any
            Destroy(nonCachedPlayer);

            // Create new non cached player
            nonCachedPlayer = PlayerFactory.Instance.CreatePlayerFromPlayerDataForEditor(
                playerAppearanceDef,
                playerAppearanceDef.isGoalKeeper,
                teamDef,
                creationMode);
            nonCachedPlayer.transform.SetParent(playerUIParent);
            nonCachedPlayer.transform.localPosition = Vector3.zero;
            nonCachedPlayer.transform.localScale = Vector3.one;
            ChangeLayer(nonCachedPlayer);

            // Store player id
            nonCachedPlayerId = playerAppearanceDef.pid;
        }

        ActivateCamera(creationMode);
    }


    /// <summary>
    /// Rebuilds a cached FOR_UI model, with a new random pick, when the user data no longer holds
    /// its pid. The shirt variants aren't rebuilt and keep the appearance they were created with,
    /// and all four cached models end hidden.
    /// </summary>
    public void CheckAndReplaceCachedPlayers()
    {
        // If current cached player has been modified in the editor
        // replace it with a new one with the updated appearance
        if (!userData.HasPlayer(cachedPlayerAppearance.pid))
        {
            Destroy(cachedPlayer);
            LoadCachedPlayer();
        }

        // Also check cached GK
        if (!userData.HasPlayer(cachedGkAppearance.pid))
        {
            Destroy(cachedGK);
            LoadCachedGK();
        }

        cachedShirtGK.SetActive(false);
        cachedShirtPlayer.SetActive(false);
        cachedGK.SetActive(false);
        cachedPlayer.SetActive(false);
    }

    /// <summary>
    /// Unlike HideModels, also turns off both cameras, so nothing is rendered until a show method
    /// or ActivateCamera runs.
    /// </summary>
    public void Hide()
    {
        cameraUI.SetActive(false);
        cameraPortrait.SetActive(false);
        if (nonCachedPlayer != null) nonCachedPlayer.SetActive(false);
        if (cachedGK != null) cachedGK.SetActive(false);
        if (cachedPlayer != null) cachedPlayer.SetActive(false);
        if (cachedShirtGK != null) cachedShirtGK.SetActive(false);
        if (cachedShirtPlayer != null) cachedShirtPlayer.SetActive(false);
    }

    /// <summary>
    /// Sets the layer on go and, recursively, on every descendant; a leaf returns after setting its
    /// own layer.
    /// </summary>
    void ChangeLayer(GameObject go)
    {
        go.layer = layerMask;
        int chid = go.transform.childCount;
        if (chid == 0)
        {
            return;
        }
        for (int i = 0; i < chid; ++i)
        {
            ChangeLayer(go.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Keeps exactly one camera on: the portrait camera for FOR_PORTRAIT and FOR_PORTRAIT_SHIRT,
    /// the UI camera for any other mode.
    /// </summary>
    public void ActivateCamera(CreationMode creationMode)
    {
        if (creationMode == CreationMode.FOR_PORTRAIT || creationMode == CreationMode.FOR_PORTRAIT_SHIRT)
        {
            cameraUI.SetActive(false);
            cameraPortrait.SetActive(true);
        }
        else
        {
            cameraUI.SetActive(true);
            cameraPortrait.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the target texture the UI camera renders the models into.
    /// </summary>
    public RenderTexture GetUIRenderTexture()
    {
        return cameraUI.GetComponent<Camera>().targetTexture;
    }

    /// <summary>
    /// PortraitGenerator reads pixels from this texture to make portraits and shirt textures.
    /// </summary>
    public RenderTexture GetPortraitRenderTexture()
    {
        return cameraPortrait.GetComponent<Camera>().targetTexture;
    }

    public void EnableRotation()
    {
        playerInfoRotator.EnableRotation();
    }

    public void DisableRotation()
    {
        playerInfoRotator.DisableRotation();
    }
}
