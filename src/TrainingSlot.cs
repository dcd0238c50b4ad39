using System;
using UnityEngine;

/// <summary>
/// One workout slot of the training screen; its player is kept in the user's workingOutSlots.
/// Putting a player in or taking one out tells the training screen.
/// </summary>
public class TrainingSlot : MonoBehaviour
{
    int index;
    Action<int> onPlayerRemoved;
    Action<int, string> onPlayerAdded;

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
    }

    public void RemovePlayer()
    {
        Singleton<UserDataManager>.Instance.UserData.workingOutSlots[index] = null;
        if (onPlayerRemoved != null)
            onPlayerRemoved(index);
    }
}
