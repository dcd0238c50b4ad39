using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UserDataTests
{
    [Fact]
    public void NewUserIsSavedAndLoadsBackWithCurrenciesAndTeam()
    {
        TestSupport.FreshStart();
        UserDataManager manager = UserDataManager.Instance;
        bool answered = false;
        manager.InitUser(() => answered = true);
        Assert.True(answered);
        Assert.True(manager.isANewUser);

        string[] team = { "keeper_01", "defender_01", "defender_02", "defender_03", "striker_01", "striker_02", "striker_03", "keeper_02", "defender_04", "striker_rare_01" };
        manager.UserData.SaveTeam(0, team, 0);
        // A change of skullies counts for missions and challenges, which the loader gives the user.
        manager.UserData.missionsData = manager.UserData.challengesData = new List<ChallengeMissionUserData>();
        MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.showNotificationsCallback = delegate { };
        manager.ChangeSoftCurrency(300);
        manager.ChangeHardCurrency(25);
        Singleton<ProgressManager>.Instance.ResetTournamentsProgress();
        manager.Save(true);

        Singleton<UserDataManager>.Release();
        Singleton<LocalStorage>.Release();
        UserDataManager.Instance.InitUser(null);

        UserData loaded = UserDataManager.Instance.UserData;
        Assert.False(UserDataManager.Instance.isANewUser);
        Assert.Equal(300, loaded.softCurrency);
        Assert.Equal(25, loaded.hardCurrency);
        Assert.Equal(team, loaded.team1PlayerIds);
        Assert.True(loaded.tournamentsProgress[0].tournamentUnlocked);
    }

    [Fact]
    public void EnergyStopsAtZeroWhileCurrenciesAreSpentAsAsked()
    {
        TestSupport.FreshStart();
        UserDataManager manager = UserDataManager.Instance;
        manager.InitUser(null);

        manager.ChangeHardCurrency(10);
        manager.ChangeHardCurrency(-4);
        manager.ChangeXPBoost(-100);

        Assert.Equal(6, manager.UserData.hardCurrency);
        Assert.Equal(0, manager.UserData.xpBooster);
    }
}
