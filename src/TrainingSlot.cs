using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One workout slot of the training screen; its player is kept in the user's workingOutSlots.
/// Putting a player in or taking one out tells the training screen. A player put in trains for the
/// slot's time at TrainingCost skullies, or at once for gems, and gains the slot's base XP.
/// </summary>
public class TrainingSlot : MonoBehaviour
{
    public LordUITextMeshPro timeText;
    public Button addButton;
    public Button trainButton;
    public Button instantButton;
    public Button removeButton;

    int index;
    Action<int> onPlayerRemoved;
    Action<int, string> onPlayerAdded;
    PlayerSelectorPopup playerSelectorPopup;

    /// <summary>
    /// playerId puts that player in the slot; null keeps the one saved.
    /// </summary>
    public void Init(int index, string playerId, Action<int> onPlayerRemoved, Action<int, string> onPlayerAdded)
    {
        this.index = index;
        this.onPlayerRemoved = onPlayerRemoved;
        this.onPlayerAdded = onPlayerAdded;
        if (playerId != null)
            Singleton<UserDataManager>.Instance.UserData.workingOutSlots[index] = playerId;
        Refresh();
    }

    void Update()
    {
        PlayerDataProps player = GetPlayerData();
        if (player != null && player.IsWorkingOut())
        {
            if (player.IsTrainingTimeFinished())
                FinishWorkout(player);
            else
                timeText.text = DateUtil.FormatTimeHMSCountdown((int)player.GetWorkingOutRecoveryTimeInSecs());
        }
    }

    void Refresh()
    {
        PlayerDataProps player = GetPlayerData();
        bool workingOut = player != null && player.IsWorkingOut();
        addButton.gameObject.SetActive(player == null);
        trainButton.gameObject.SetActive(player != null && !workingOut);
        removeButton.gameObject.SetActive(player != null && !workingOut);
        instantButton.gameObject.SetActive(player != null);
        timeText.text = workingOut ? DateUtil.FormatTimeHMSCountdown((int)player.GetWorkingOutRecoveryTimeInSecs()) : string.Empty;
    }

    public PlayerDataProps GetPlayerData()
    {
        string playerId = Singleton<UserDataManager>.Instance.UserData.workingOutSlots[index];
        return string.IsNullOrEmpty(playerId) ? null : Singleton<UserDataManager>.Instance.UserData.GetPlayerData(playerId);
    }

    public void AddPlayer(string playerId)
    {
        Singleton<UserDataManager>.Instance.UserData.workingOutSlots[index] = playerId;
        if (onPlayerAdded != null)
            onPlayerAdded(index, playerId);
        Refresh();
    }

    public void RemovePlayer()
    {
        Singleton<UserDataManager>.Instance.UserData.workingOutSlots[index] = null;
        if (onPlayerRemoved != null)
            onPlayerRemoved(index);
        Refresh();
    }

    /// <summary>
    /// UI callback: picks the player to put in the empty slot.
    /// </summary>
    public void OnAddPlayerClick()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        playerSelectorPopup = (PlayerSelectorPopup)LordUIMsgBoxManager.Instance.ShowPopup("PlayerSelectorPopup", OnPlayerSelectorClose);
        playerSelectorPopup.playerSelectedId = null;
    }

    /// <summary>
    /// A player already in a slot, injured or working out can't be put in.
    /// </summary>
    void OnPlayerSelectorClose(LordUIMsgBox popup, MsgBoxResult result)
    {
        PlayerPortraitElement selected = playerSelectorPopup.GetPlayerSelected();
        if (result == MsgBoxResult.Yes && selected != null && !GetComponentInParent<TrainingScreen>().IsPlayerOnSlot(selected.PlayerId)
            && !selected.PlayerData.IsInjured() && !selected.PlayerData.IsWorkingOut())
        {
            AddPlayer(selected.PlayerId);
        }
    }

    /// <summary>
    /// UI callback: starts the workout for TrainingCost skullies.
    /// </summary>
    public void OnTrainClick()
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        if (userData.softCurrency < GameConstants.TrainingCost)
        {
            NotEnoughCurrencyScreen.ShowForSkullies(GameConstants.TrainingCost);
            return;
        }
        Singleton<UserDataManager>.Instance.ChangeSoftCurrency(-GameConstants.TrainingCost);
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        GetPlayerData().SetWorkingOut((int)GameConstants.TrainingSlotTime[index]);
        MonoBehaviorSingleton<UITrainingCameras>.Instance.StartRuning(index);
        Refresh();
    }

    /// <summary>
    /// UI callback: ends the training at once for InstantTrainingCost of its price, in gems.
    /// </summary>
    public void OnInstantTrainClick()
    {
        int gems = Mathf.CeilToInt(GameConstants.TrainingCost * GameConstants.InstantTrainingCost);
        if (Singleton<UserDataManager>.Instance.UserData.hardCurrency < gems)
        {
            NotEnoughCurrencyScreen.ShowForGems();
            return;
        }
        Singleton<UserDataManager>.Instance.ChangeHardCurrency(-gems);
        FinishWorkout(GetPlayerData());
    }

    /// <summary>
    /// UI callback: takes the player, not yet training, out of the slot.
    /// </summary>
    public void OnRemoveClick()
    {
        RemovePlayer();
    }

    /// <summary>
    /// Gives the player the slot's base XP, up to its quality's cap, and frees the slot.
    /// </summary>
    void FinishWorkout(PlayerDataProps player)
    {
        PlayerLevelProgressMasterList levels = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance;
        int absXP = levels.CapAbsXPByQuality(player.quality, player.GetAbsXP() + GameConstants.TrainingSlotBaseXP[index]);
        player.ApplyWorkingOutXP(levels.GetAbsLevelFromAbsXP(player.quality, absXP), absXP);
        player.ClearWorkingOut();
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("upgradePlayer");
        RemovePlayer();
    }
}
