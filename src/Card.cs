using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player card: portrait, name, quality stars (a layout per quality) and, at the bottom, the
/// player's level or nothing.
/// </summary>
public class Card : MonoBehaviour
{
    public GameObject cardFront;
    public Image playerImage;
    public LordUITextMeshPro nameText;
    public LordUITextMeshPro levelText;
    public LordUILayout qualityLayout;
    public LordUILayout bottomLayout;

    protected PlayerDataProps playerData;

    public virtual void InitWithPlayer(PlayerDataProps playerDataProps, bool loadPortrait = true, bool ignoreOwnership = false, bool showLevel = false)
    {
        playerData = playerDataProps;
        if (playerDataProps.GetPropertiesDef() == null)
            playerDataProps.LoadPlayerPropertiesDef();
        if (loadPortrait && playerImage != null)
            playerImage.sprite = Singleton<PlayersResourcesManager>.Instance.GetPortrait(playerDataProps.playerId);
        if (nameText != null)
            nameText.SetTags(playerDataProps.GetName());
        if (qualityLayout != null)
            qualityLayout.LoadFromLayout(playerDataProps.GetQuality().ToString());

        if (showLevel)
            InitWithLevel(true);
        else
            InitBottomLayout();
    }

    protected virtual void InitBottomLayout()
    {
        if (bottomLayout != null)
            bottomLayout.LoadFromLayout("LevelOff");
    }

    /// <summary>
    /// Shows the level: within its quality (qualityLevel) or the absolute one.
    /// </summary>
    protected void InitWithLevel(bool qualityLevel)
    {
        if (bottomLayout != null)
            bottomLayout.LoadFromLayout("LevelOn");
        if (levelText != null)
        {
            int level = qualityLevel ? PlayerDataProps.GetQualityLevel(playerData.GetQuality(), playerData.absLevel) : playerData.absLevel;
            levelText.SetTags(level);
        }
    }
}
