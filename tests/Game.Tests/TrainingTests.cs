/*
 * Checks both ways of training through the training screen. The returning user is given the level
 * the room needs and a soft currency balance one short of the training cost. The test then checks
 * that the first slot refuses to train until the exact cost is paid, that no XP arrives while time
 * has not passed, and that the slot's base XP is granted once the start time is moved back by the
 * slot's duration. The third slot's instant button takes its gem price and grants the XP at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainingTests
{
    [Fact]
    public void APlayerTrainsInASlotOverTimeAndInstantTrainingCostsItsGems()
    {
        StartTests.Launch(StartTests.ReturningUser(), () => LordUIManager.Instance.IsActive("MainMenu"));
        UserData user = UserDataManager.Instance.UserData;
        user.userLevel = UserUnlocksData.TRAINING_ROOM_LEVEL;
        user.softCurrency = GameConstants.TrainingCost - 1;
        user.hardCurrency = 100;
        LocalStorage.Instance.SetInt("TrainingFirstVisit", 1);
        LordUIManager.Instance.GetActiveGUI("MainMenu").transform.Find("trainingButtonImage").GetComponent<Button>().onClick.Invoke();
        TrainingSlot[] slots = LordUIManager.Instance.GetActiveGUI(TrainingScreen.GUIName).GetComponent<TrainingScreen>().slots;

        PlayerDataProps player = PutPlayer(slots[0], 1);
        int xp = player.GetAbsXP();
        // With the balance one below the cost, pressing train does not start the workout.
        slots[0].trainButton.onClick.Invoke();
        Assert.False(player.IsWorkingOut());
        user.softCurrency = GameConstants.TrainingCost;
        slots[0].trainButton.onClick.Invoke();
        Assert.True(player.IsWorkingOut());
        // The exact cost is taken, leaving zero.
        Assert.Equal(0, user.softCurrency);
        EngineHost.RunFrames(30);
        Assert.Equal(xp, player.GetAbsXP());
        // The start is moved back by slot 0's full duration instead of waiting in real time, so
        // the next frame finds the workout finished.
        player.workingoutStartTimeTicks -= TimeSpan.FromSeconds(GameConstants.TrainingSlotTime[0]).Ticks;
        EngineHost.RunFrame();
        Assert.False(player.IsWorkingOut());
        Assert.Equal(xp + GameConstants.TrainingSlotBaseXP[0], player.GetAbsXP());
        // A finished workout also empties its slot.
        Assert.Null(user.workingOutSlots[0]);

        player = PutPlayer(slots[2], 2);
        xp = player.GetAbsXP();
        slots[2].instantButton.onClick.Invoke();
        // The gem price is the training cost scaled by InstantTrainingCost and rounded up, taken
        // from the 100 gems set earlier.
        Assert.Equal(100 - Mathf.CeilToInt(GameConstants.TrainingCost * GameConstants.InstantTrainingCost), user.hardCurrency);
        Assert.Equal(xp + GameConstants.TrainingSlotBaseXP[2], player.GetAbsXP());
    }

    /// <summary>
    /// Opens the player selector from the slot's add button, picks the portrait at the given index
    /// and checks that the slot now holds that player's data. It returns that data so the caller
    /// can follow its XP and workout state.
    /// </summary>
    static PlayerDataProps PutPlayer(TrainingSlot slot, int portrait)
    {
        slot.addButton.onClick.Invoke();
        PlayerPortraitElement picked = LordUIManager.Instance.GetActiveGUI("PlayerSelectorPopup").GetComponentsInChildren<PlayerPortraitElement>()[portrait];
        picked.button.onClick.Invoke();
        Assert.Same(picked.PlayerData, slot.GetPlayerData());
        return picked.PlayerData;
    }
}
