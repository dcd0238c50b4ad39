/*
 * Fills a panel with one pooled CheatPlayerStatus row for each of the user's players, and
 * refreshes the team screen's portraits when closed. Start gets the pool and loads the rows once;
 * elementsList tracks the rows so FreeListItem can hand every one back to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CheatUserPlayerList : MonoBehaviour {

    public Button closeButton;
    public Transform content;
    public GameObject elemetPrefab;

    Pool elementPool;

    List<CheatPlayerStatus> elementsList = new List<CheatPlayerStatus>();

    // Use this for initialization
    void Start () {
        closeButton.onClick.AddListener(OnCloseClicked);
        elementPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(elemetPrefab.name);
        LoadItems();
    }
    #region UI Events
    void OnCloseClicked() {
        // Closing here does not free the rows; CheatsTeamScreen's close button calls FreeListItem.
        TeamScreen teamScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(TeamScreen.GUIName).GetComponent<TeamScreen>();
        teamScreen.RefreshPortraits();
        gameObject.SetActive(false);
    }
    #endregion

    #region List
    public void LoadItems() {
        List<PlayerDataProps> players = Singleton<UserDataManager>.Instance.UserData.players;

        for (int i = 0; i < players.Count; i++) {
            CheatPlayerStatus statusComponent = elementPool.Retrieve().GetComponent<CheatPlayerStatus>();
            statusComponent.Init(players[i]);
            // Rows come from a pool, so each is reparented under content and given unit scale.
            statusComponent.transform.SetParent(content);
            statusComponent.transform.localScale = Vector3.one;
            elementsList.Add(statusComponent);
        }
    }
    public void FreeListItem() {
        for (int i = 0; i < elementsList.Count; i++) {
            elementsList[i].GetComponent<PoolGameObject>().Return();
        }
        elementsList.Clear();
    }
    #endregion
}
