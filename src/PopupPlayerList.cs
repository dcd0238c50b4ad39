using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Carries no arguments, so the callback receives no selection.
/// </summary>
public delegate void PopupPlayerListOnClose();

/// <summary>
/// Player editor popup listing the players on the server; picking one loads it into the editor.
/// </summary>
public class PopupPlayerList : MonoBehaviorSingleton<PopupPlayerList>
{
    public Transform content;
    public GameObject elementPrefab;
    public Button closeButton;

    private PopupPlayerListOnClose onClose;

    protected override void Initialize()
    {
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Rebuilds the rows and hands the list to the editor, which browses it with next/previous.
    /// </summary>
    public void LoadPlayerList(List<PlayerDefShort> playerList)
    {
        foreach (Transform t in content)
        {
            Destroy(t.gameObject);
        }

        for (int i = 0; i < playerList.Count; i++)
        {
            string pid = playerList[i].pid;
            GameObject go = Instantiate(elementPrefab, content);
            // The list is filled before the popup shows, so its rows are still inactive here.
            go.GetComponentInChildren<Text>(true).text = pid;
            go.GetComponentInChildren<Button>(true).onClick.AddListener(() => OnPlayerSelected(pid));
            go.transform.Find("removeButton").GetComponent<Button>().onClick.AddListener(() => OnPlayerRemoved(pid));
        }

        MonoBehaviorSingleton<PlayerEditor>.Instance.SetPlayerList(playerList);
    }

    public void Show(PopupPlayerListOnClose onClose)
    {
        this.onClose = onClose;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Close()
    {
        Hide();
        MonoBehaviorSingleton<PlayerEditor>.Instance.Show();

        if (onClose != null)
            onClose();
    }

    /// <summary>
    /// Removes the player from the server's catalog and lists the players again.
    /// </summary>
    void OnPlayerRemoved(string pid)
    {
        MonoBehaviorSingleton<BlackLord>.Instance.RemovePlayer(pid, (res, data) => MonoBehaviorSingleton<PlayerEditor>.Instance.OpenPlayerListPopup());
    }

    void OnPlayerSelected(string pid)
    {
        MonoBehaviorSingleton<PlayerEditor>.Instance.playerId.text = pid;
        Close();
        MonoBehaviorSingleton<PlayerEditor>.Instance.ReloadPlayer();
    }
}
