/*
 * Builds the player models in the user's three workout slots and shows them in a gym scene
 * rendered on the PlayerUITraining layer. Each slot has a parent transform whose own parent
 * carries a TreadmillAnim. LoadPlayers builds models for the filled slots and hides everything.
 * ShowAll reveals the room, starts sprinting or stops treadmills according to training state, and
 * turns the light on a few frames later. AddPlayer, RemovePlayer and StartRuning change single
 * slots afterwards.
 */
using UnityEngine;

public class UITrainingCameras : MonoBehaviorSingleton<UITrainingCameras>
{
    const string TRAINING_ANIMATION = "Sprint";
    const int FRAME_COUNT = 5;
    const int WORKING_OUT_SLOTS_COUNT = 3;

    public GameObject gymRoomGO;
    public GameObject lightGO;
    public Transform[] playerParents;

    /// <summary>
    /// Parallel arrays indexed by slot, 0 to 2; an empty slot or a failed player lookup leaves null
    /// entries.
    /// </summary>
    GameObject[] playersGO;
    SkinnedMeshRenderer[] playersMeshRenderers;
    PlayerAppearance[] playersAppearance;
    GameObject[] treadmillsGO;
    Animator[] playerAnimators;

    LayerMask layerMask;
    UserData userData;
    TeamData teamData;

    int lastFrameCount;
    bool turnLightsOn = false;

    protected override void Initialize()
    {
        layerMask = LayerMask.NameToLayer("PlayerUITraining");
    }

    public void LoadPlayers()
    {
        userData = UserDataManager.Instance.UserData;
        teamData = userData.GetTeamData(TeamDefaultSlot.MAIN);

        playersGO = new GameObject[WORKING_OUT_SLOTS_COUNT];
        playersMeshRenderers = new SkinnedMeshRenderer[WORKING_OUT_SLOTS_COUNT];
        playersAppearance = new PlayerAppearance[WORKING_OUT_SLOTS_COUNT];
        playerAnimators = new Animator[WORKING_OUT_SLOTS_COUNT];

        for (int i = 0; i < WORKING_OUT_SLOTS_COUNT; ++i)
        {
            string playerId = userData.workingOutSlots[i];
            if (string.IsNullOrEmpty(playerId)) continue;

            CreatePlayer(i, playerId);
        }

        HideAll();
    }

    /// <summary>
    /// Repaints each existing model's shirt with the main team's kit, calling SetNewPlayer for a
    /// model before the ApplyFullShirtTexture that paints it.
    /// </summary>
    public void UpdateShirtPlayersTexture()
    {
        teamData = UserDataManager.Instance.UserData.GetTeamData(TeamDefaultSlot.MAIN);

        for (int i = 0; i < WORKING_OUT_SLOTS_COUNT; ++i)
        {
            if (playersGO[i] != null)
            {
                PlayerPartsFactory.Instance.SetNewPlayer(playersGO[i].transform.GetChild(0), playersMeshRenderers[i]);
                PlayerPartsFactory.Instance.ApplyFullShirtTexture(
                    teamData,
                    playersAppearance[i].isGoalKeeper,
                    playersAppearance[i].playerNum.ToString());
            }
        }
    }

    /// <summary>
    /// Builds nothing when GetPlayerData returns null. Otherwise the model gets zero local position
    /// and rotation and unit scale under its slot parent, loses its PlayerUIAttitude component, and
    /// the slot's treadmill starts.
    /// </summary>
    void CreatePlayer(int index, string playerId)
    {
        PlayerDataProps playerData = userData.GetPlayerData(playerId);

        if (playerData != null)
        {
            PlayerAppearance playerAppearance = playerData.AppearanceDefinition;
            GameObject go = PlayerFactory.Instance.CreatePlayerFromPlayerDataForEditor(
                playerAppearance,
                playerAppearance.isGoalKeeper,
                teamData,
                CreationMode.FOR_UI);
            go.transform.SetParent(playerParents[index]);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            ChangeLayer(go);
            GameObject.Destroy(go.GetComponentInChildren<PlayerUIAttitude>());
            playersGO[index] = go;
            playersMeshRenderers[index] = go.GetComponentInChildren<SkinnedMeshRenderer>();
            playersAppearance[index] = playerAppearance;
            playerAnimators[index] = go.GetComponentInChildren<Animator>();
            
            var anim = playerParents[index].parent.GetComponent<TreadmillAnim>();
            anim.StartAnim();
        }
    }

    void ChangeLayer(GameObject go)
    {
        go.layer = layerMask;
        int childrenNum = go.transform.childCount;
        if (childrenNum == 0)
        {
            return;
        }
        for (int i = 0; i < childrenNum; ++i)
        {
            ChangeLayer(go.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Models are deactivated, not destroyed, so ShowAll can reactivate them.
    /// </summary>
    public void HideAll()
    {
        for (int i = 0; i < WORKING_OUT_SLOTS_COUNT; ++i)
        {
            if (playersGO[i] != null)
            {
                playersGO[i].SetActive(false);
            }
        }
        gymRoomGO.SetActive(false);
        lightGO.SetActive(false);
    }

    /// <summary>
    /// Expects every slot with an id to have a model from LoadPlayers or AddPlayer, as playersGO[i]
    /// is dereferenced directly. Players whose training time is over stand on a stopped treadmill;
    /// the others play the Sprint state.
    /// </summary>
    public void ShowAll()
    {
        gymRoomGO.SetActive(true);
        lastFrameCount = Time.frameCount;
        lightGO.SetActive(false);
        // The light stays off here, and Update turns it on once FRAME_COUNT frames have passed:
        // shown at frame 100, it lights at frame 105.
        turnLightsOn = true;

        for (int i = 0; i < WORKING_OUT_SLOTS_COUNT; ++i)
        {
            string playerId = userData.workingOutSlots[i];
            if (!string.IsNullOrEmpty(playerId))
            {
                playersGO[i].SetActive(true);
                PlayerDataProps playerData = userData.GetPlayerData(playerId);
                if (playerData.IsTrainingTimeFinished())
                {
                    var treadmillsAnims = playerParents[i].parent.GetComponent<TreadmillAnim>();
                    treadmillsAnims.StopAnim();
                }
                else
                {
                    playerAnimators[i].Play(TRAINING_ANIMATION);
                }
            }
        }
    }

    public void StartRuning(int index)
    {
        playerAnimators[index].Play(TRAINING_ANIMATION);
        var treadmillsAnims = playerParents[index].parent.GetComponent<TreadmillAnim>();
        treadmillsAnims.StartAnim();
    }

    /// <summary>
    /// Replaces the slot's model. CreatePlayer starts the treadmill and this stops it again, so the
    /// new player waits until StartRuning.
    /// </summary>
    public void AddPlayer(int index, string playerId)
    {
        RemovePlayer(index);
        CreatePlayer(index, playerId);
        var treadmillsAnims = playerParents[index].parent.GetComponent<TreadmillAnim>();
        treadmillsAnims.StopAnim();
    }

    /// <summary>
    /// Clears only the model and renderer entries; the appearance and animator entries keep their
    /// old values, and the other loops check the null model.
    /// </summary>
    public void RemovePlayer(int index)
    {
        if (playersGO[index] != null)
        {
            Destroy(playersGO[index]);
            playersGO[index] = null;
            playersMeshRenderers[index] = null;
        }
        var treadmillsAnims = playerParents[index].parent.GetComponent<TreadmillAnim>();
        treadmillsAnims.StopAnim();
    }

    void Update()
    {
        if (!turnLightsOn)
        {
            return;
        }

        if (Time.frameCount - lastFrameCount >= FRAME_COUNT)
        {
            turnLightsOn = false;
            lightGO.SetActive(true);
        }
    }
}
