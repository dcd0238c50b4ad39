/*
 * Opens the add-player, remove-player and user-player panels. Start hides both list panels. The
 * add and remove buttons show the shared list panel and fill playerList, and close returns every
 * pooled row from both lists before deactivating the GUI named GUIName.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatsTeamScreen : MonoBehaviour {
    public static string GUIName = "CHEATS_TeamScreen";

    public Button addPlayerButton;
    public Button removePlayerButton;
    public Button userPlayerListButton;
    public Button closeButton;

    public GameObject allPlayersListGO;
    public GameObject userPlayersListGO;

    public CheatsPlayerList playerList;

    private void Start() {
        addPlayerButton.onClick.AddListener(OnAddPlayerButton);
        removePlayerButton.onClick.AddListener(OnRemovePlayerButton);
        userPlayerListButton.onClick.AddListener(ShowUserPlayers);
        closeButton.onClick.AddListener(OnCloseButton);

        allPlayersListGO.SetActive(false);
        userPlayersListGO.SetActive(false);
    }

    private void OnAddPlayerButton() {
        // The panel is shown before listing, so playerList may be filled before its own Start
        // runs.
        allPlayersListGO.SetActive(true);
        playerList.ListPlayersToAdd();
    }

    private void OnRemovePlayerButton() {
        allPlayersListGO.SetActive(true);
        playerList.ListPlayersToRemove();
    }
    
    private void OnCloseButton() {
        playerList.Clean();
        userPlayersListGO.GetComponent<CheatUserPlayerList>().FreeListItem();
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
    }

    private void ShowUserPlayers() {
        userPlayersListGO.SetActive(true);
    }

}
