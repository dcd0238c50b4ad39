using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's card in the line-up, reserve and info lists: the basic card plus the level, the
/// captain mark and the player's condition (injured, suspended, low on stamina) and stamina. The
/// type picks the card's layout.
/// </summary>
public class PlayerPortraitElement : BasicPortrait
{
    public PlayerLevelUI levelUI;
    public RectTransform backgroundRectTransform;
    public LordUILayout typeLayout;
    public GameObject captainMark;
    public LordUILayout statusLayout;
    public Image staminaBar;
    public Button button;

    private string teamId;
    private Action<PlayerPortraitElement> onClick;

    void Awake()
    {
        button.onClick.AddListener(OnClick);
    }

    public string TeamId
    {
        get { return teamId; }
    }

    /// <summary>
    /// teamId is set for an NPC team's players and null for the user's own.
    /// </summary>
    public void Init(string teamId, PlayerDataProps playerData, PortraitType portraitType, bool isCaptain = false, float scale = 1f, Action<PlayerPortraitElement> onClick = null, bool showCondition = false, bool showStamina = false)
    {
        this.teamId = teamId;
        this.onClick = onClick;

        Init(playerData);

        transform.localScale = Vector3.one * scale;
        typeLayout.LoadFromLayout(portraitType.ToString());
        captainMark.SetActive(isCaptain);

        statusLayout.gameObject.SetActive(showCondition);
        staminaBar.gameObject.SetActive(showStamina);
        RefreshPlayerCondition();

        RefreshLevelUI();
    }

    /// <summary>
    /// Redraws the state and stamina from the player's data, e.g. after a match or a recovery.
    /// </summary>
    public void RefreshPlayerCondition()
    {
        statusLayout.LoadFromLayout(GetStatus());
        staminaBar.fillAmount = playerData.GetStamina();
    }

    string GetStatus()
    {
        if (playerData.IsInjured())
            return "INJURED";
        if (playerData.IsSuspended())
            return "SUSPENDED";
        if (playerData.IsLowOnStamina())
            return "TIRED";
        return "OK";
    }

    public void RefreshLevelUI()
    {
        levelUI.SetData(playerData);
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
