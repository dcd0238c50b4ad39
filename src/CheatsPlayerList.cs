/*
 * Fills a scroll list with pooled PlayerListElement buttons: either the user's players, for
 * removal, or the master-list players the user lacks, for adding. A click adds or removes that
 * player in the user data, saves, refreshes the team screen's portraits and closes the list, which
 * returns every item to the pool. pool, itemPrefab, items and AddItem come from LordUIScroll.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CheatsPlayerList : LordUIScroll {

    public Button cancelButton;

    UserData userData;

    /// <summary>
    /// Left empty: items are added only by the two listing methods below.
    /// </summary>
    protected override void AddItems() {
    }

    // Use this for initialization
    protected override void Start () {
        base.Start();
        userData = Singleton<UserDataManager>.Instance.UserData;
        cancelButton.onClick.AddListener(Close);
    }

    #region Players listing
    /// <summary>
    /// The lists may be asked for before Start has run (its object activated in the same frame),
    /// so what Start fetches is fetched here if still missing.
    /// </summary>
    void InitBeforeStart() {
        if (userData == null)
            userData = Singleton<UserDataManager>.Instance.UserData;
        if (pool == null)
            pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(itemPrefab.name);
    }

    public void ListPlayersToRemove() {
        InitBeforeStart();
        List<PlayerDataProps> players = userData.players;

        for (int i = 0; i < players.Count; i++) {
            GameObject obj = pool.Retrieve().gameObject;
            PlayerListElement playerElement = obj.GetComponent<PlayerListElement>(); 
            playerElement.Init(players[i], RemovePlayer);
            AddItem(obj);
        }
    }

    public void ListPlayersToAdd() {
        InitBeforeStart();
        List<PlayerPropertiesEntry> entries = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries;

        for (int i = 0; i < entries.Count; i++) {
            PlayerPropertiesEntry player = entries[i];
            // Players the user already has are skipped, so each offered entry is new to the team.
            if (userData.HasPlayer(player.Id))
                continue;
            GameObject obj = pool.Retrieve().gameObject;
            PlayerListElement playerElement = obj.GetComponent<PlayerListElement>();
            // A fresh PlayerDataProps is built from the entry's Id and appearanceId, and it is
            // added to the user data only if its button is clicked.
            PlayerDataProps playerData = new PlayerDataProps(player.Id, player.appearanceId);
            playerElement.Init(playerData, AddPlayer);
            AddItem(obj);
        }
    }
    #endregion

    #region PlayerListButtons
    void AddPlayer(PlayerDataProps playerData) {
        userData.AddPlayer(playerData);
        Singleton<UserDataManager>.Instance.Save(false);

        RefreshTeamScreen();
        Close();
    }

    void RemovePlayer(PlayerDataProps playerData) {
        userData.RemovePlayer(playerData);
        Singleton<UserDataManager>.Instance.Save(false);

        RefreshTeamScreen();
        Close();
    }
    #endregion

    // Refreshes the portraits after changing players
    private void RefreshTeamScreen() {
        TeamScreen teamScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(TeamScreen.GUIName).GetComponent<TeamScreen>();
        teamScreen.RefreshPortraits();
    }

    #region LifeCycle
    private void Close() {
        Clean();
        // Hides the parent object, not this one, so the panel holding the list disappears.
        gameObject.transform.parent.gameObject.SetActive(false);
    }

    public void Clean() {
        // Each item goes back to the pool and the list is emptied, so the next listing starts with
        // no old rows.
        for (int i = 0; i < items.Count; i++) {
            items[i].GetComponent<PoolGameObject>().Return();
        }
        items.Clear();
    }
    #endregion
}
