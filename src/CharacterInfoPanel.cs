using UnityEngine;

/// <summary>
/// The character screen's details of a player: name and level.
/// </summary>
public class CharacterInfoPanel : MonoBehaviour
{
    public LordUITextMeshPro nameText;
    public PlayerLevelUI levelUI;

    public void RefreshPlayerData(PlayerProps playerProps)
    {
        nameText.text = playerProps.progressData.GetName();
        levelUI.SetData(playerProps.progressData);
    }
}
