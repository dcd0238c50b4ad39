using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player of a time-limited offer: card image and basic info.
/// </summary>
public class PlayerLimitedOfferUI : MonoBehaviour
{
    public Image characterImage;
    public PlayerInfoBasicUI playerInfo;

    public void SetPlayerInfo(string playerId)
    {
        PlayerPropertiesEntry entry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerId);
        if (entry == null)
            return;
        characterImage.sprite = Singleton<PlayersResourcesManager>.Instance.GetCard(playerId);
        playerInfo.SetInfoFromEntry(entry);
    }
}
