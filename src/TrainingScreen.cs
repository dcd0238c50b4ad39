/*
 * Runs a three-slot training screen: each slot has a header with a stars layout and player name,
 * plus camera-rendered player models. InitCommon wires every slot's add and remove callbacks and
 * shows or hides each header from the saved workingOutSlots. It shows the cameras and opens the
 * help dialog on the first visit. Adds and removes are kept in tempOccupiedSlots, and
 * IsPlayerOnSlot checks both the saved and the temporary lists. The cameras are hidden when the
 * screen is about to be hidden or is destroyed.
 */
using UnityEngine;

public class TrainingScreen : LordUIScreen
{
    public static string GUIName = "TrainingScreen";

    public Transform[] topInfoElements = new Transform[3];
    public Transform playerModelParent;

    UserData userData;

    LordUILayout[] startsLayouts = new LordUILayout[3];
    LordUITextMeshPro[] playerNames = new LordUITextMeshPro[3];
    public TrainingSlot[] slots = new TrainingSlot[3];
    public Transform [] playerModels = new Transform[3];

    public string[] tempOccupiedSlots = new string[3];

    private UITrainingCameras uiTrainingCameras;

    protected override void InitCommon()
    {
        userData = Singleton<UserDataManager>.Instance.UserData;
        uiTrainingCameras = MonoBehaviorSingleton<UITrainingCameras>.Instance;
        for (int i = 0; i < 3; i++)
        {
            startsLayouts[i] = topInfoElements[i].GetComponentInChildren<LordUILayout>();
            playerNames[i] = topInfoElements[i].GetComponentInChildren<LordUITextMeshPro>();
            // Every slot gets its index and the two callbacks, which refresh the headers and
            // cameras.
            slots[i].Init(i, null, OnPlayerRemoved, OnPlayerAdded);
            if (string.IsNullOrEmpty(userData.workingOutSlots[i]))
            {
                DisableTopInfo(i);
            }
            else
            {
                SetTopInfo(i);
            }
        }
        uiTrainingCameras.ShowAll();
        // The LocalStorage key is set to 1 before the dialog opens, so the help shows only on the
        // first visit.
        if(Singleton<LocalStorage>.Instance.GetInt("TrainingFirstVisit", 0) == 0)
        {
            Singleton<LocalStorage>.Instance.SetInt("TrainingFirstVisit", 1);
            OpenHelpDialog();
        }
    }

    private void OnDestroy()
    {
        if (MonoBehaviorSingleton<UITrainingCameras>.IsAvailable())
        {
            uiTrainingCameras.HideAll();
        }
    }

    public bool IsPlayerOnSlot(string playerId)
    {
        for (int i = 0; i < userData.workingOutSlots.Length; i++)
        {
            // string.Compare with no options is culture-sensitive. A result of 0 counts as the
            // same player.
            bool alreadyInSlot = !string.IsNullOrEmpty(userData.workingOutSlots[i]) && string.Compare(playerId, userData.workingOutSlots[i]) == 0;
            bool alreadyInTempSlot = !string.IsNullOrEmpty(tempOccupiedSlots[i]) && string.Compare(playerId, tempOccupiedSlots[i]) == 0;

            if (alreadyInSlot || alreadyInTempSlot)
            {
                return true;
            }
        }

        return false;
    }

    private void OnPlayerRemoved(int index)
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("upgradePlayerRemove");
        // Only the temporary entry is cleared here. userData.workingOutSlots is not touched.
        tempOccupiedSlots[index] = null;
        uiTrainingCameras.RemovePlayer(index);
        DisableTopInfo(index);
    }

    private void OnPlayerAdded(int index, string playerId)
    {
        uiTrainingCameras.AddPlayer(index, playerId);
        tempOccupiedSlots[index] = playerId;
        SetTopInfo(index);
    }
    
    private void SetTopInfo(int index)
    {
        PlayerDataProps pData = slots[index].GetPlayerData();
        topInfoElements[index].gameObject.SetActive(true);
        // The stars layout is picked by the player's quality as text, and the name comes from the
        // master list entry for the player's id.
        startsLayouts[index].LoadFromLayout(pData.quality.ToString());
        PlayerPropertiesEntry data = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(pData.playerId);
        playerNames[index].SetTags(data.playerName);
    }

    private void DisableTopInfo(int index)
    {
        topInfoElements[index].gameObject.SetActive(false);
    }

    protected override void OnAboutToBeHidden()
    {
        if (MonoBehaviorSingleton<UITrainingCameras>.IsAvailable())
        {
            uiTrainingCameras.HideAll();
        }
    }

    public void OpenHelpDialog()
    {
        MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("Training_1_1", 0f, false);
    }
}
