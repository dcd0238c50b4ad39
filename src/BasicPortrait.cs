using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's card: portrait, name and quality. The portrait is the one the PortraitGenerator
/// took: in game mode it is taken at run time and shown once ready; otherwise it is the picture
/// saved under Resources/PlayerPortraits.
/// </summary>
public class BasicPortrait : MonoBehaviour
{
    const string PORTRAITS_PATH = "PlayerPortraits/";

    public Image portraitImage;
    public LordUITextMeshPro nameText;
    public LordUILayout qualityLayout;

    protected PlayerDataProps playerData;
    private string portraitId;
    private bool waitingPortrait;

    public PlayerDataProps PlayerData
    {
        get { return playerData; }
    }

    public string PlayerId
    {
        get { return playerData.playerId; }
    }

    public void Init(PlayerDataProps playerData)
    {
        this.playerData = playerData;
        if (playerData.GetPropertiesDef() == null)
            playerData.LoadPlayerPropertiesDef();

        nameText.text = playerData.GetName();
        qualityLayout.LoadFromLayout(playerData.quality.ToString());
        LoadPortrait(playerData.appearanceId);
    }

    void LoadPortrait(string appearanceId)
    {
        portraitId = appearanceId;
        waitingPortrait = false;

        if (PortraitGenerator.IsAvailable() && PortraitGenerator.Instance.generatorMode == PortraitGeneratorMode.FOR_GAME)
        {
            // Null while the portrait is still being taken; Update picks it up when done.
            Sprite sprite = PortraitGenerator.Instance.GeneratePortraitForPlayer(appearanceId);
            portraitImage.sprite = sprite;
            waitingPortrait = sprite == null;
        }
        else
        {
            portraitImage.sprite = Resources.Load<Sprite>(PORTRAITS_PATH + PortraitGenerator.PORTRAIT_PREFIX + appearanceId);
        }
    }

    protected virtual void Update()
    {
        if (waitingPortrait && PortraitGenerator.Instance.Finished)
        {
            LoadPortrait(portraitId);
        }
    }
}
