using UnityEngine;

/// <summary>
/// Main menu of the player editor tool. CurrentPlayersVersion is the player catalog version that
/// every player catalog request names.
/// </summary>
public class PlayerEditorMenu : MonoBehaviorSingleton<PlayerEditorMenu>
{
    public static int CurrentPlayersVersion = 1;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void OnPlayerListClick()
    {
        MonoBehaviorSingleton<PlayerEditor>.Instance.OpenPlayerListPopup();
    }
}
