/*
 * Checks the user data manager against a fresh engine. A new user's currencies, team and
 * tournament progress are saved, the singletons are dropped, and the test checks that the next
 * load reads the values back from storage. Other tests check that currency changes are added as
 * asked while the XP boost stops at zero. Removing a player who is missing from the first team
 * makes the other teams fill its slot with the one player they lack. Unlocking cups one after
 * another records the last one as the newest.
 */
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
        // The callback has run by the time InitUser returns, since answered is already true.
        Assert.True(answered);
        Assert.True(manager.isANewUser);

        string[] team = { "keeper_01", "defender_01", "defender_02", "defender_03", "striker_01", "striker_02", "striker_03", "keeper_02", "defender_04", "striker_rare_01" };
        manager.UserData.SaveTeam(0, team, 0);
        // A change of skullies counts for missions and challenges, which the loader gives the user.
        manager.UserData.missionsData = manager.UserData.challengesData = new List<ChallengeMissionUserData>();
        // An empty notification callback is set so the currency changes below can reach the
        // mission register.
        MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.showNotificationsCallback = delegate { };
        manager.ChangeSoftCurrency(300);
        manager.ChangeHardCurrency(25);
        Singleton<ProgressManager>.Instance.ResetTournamentsProgress();
        // The loaded state is expected to show the first tournament unlocked after this reset.
        manager.Save(true);

        // Releasing both singletons throws away the in-memory user, so the InitUser below must
        // rebuild it from what was saved.
        Singleton<UserDataManager>.Release();
        Singleton<LocalStorage>.Release();
        UserDataManager.Instance.InitUser(null);

        UserData loaded = UserDataManager.Instance.UserData;
        Assert.False(UserDataManager.Instance.isANewUser);
        Assert.Equal(300, loaded.softCurrency);
        Assert.Equal(25, loaded.hardCurrency);
        // The team saved at index 0 comes back as team1PlayerIds.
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

        // 10 added and then 4 spent leaves 6.
        Assert.Equal(6, manager.UserData.hardCurrency);
        // Taking 100 from a boost that starts fresh stops at zero instead of going negative.
        Assert.Equal(0, manager.UserData.xpBooster);
    }

    [Fact]
    public void ASacrificedReserveLeavesTheOtherSavedTeams()
    {
        TestSupport.FreshStart();
        UserDataManager.Instance.InitUser(null);
        UserData user = UserDataManager.Instance.UserData;
        string[] ids = { "keeper_01", "defender_01", "defender_02", "defender_03", "striker_01", "striker_02", "striker_03", "defender_04", "striker_04", "keeper_02", "striker_05" };
        foreach (string id in ids)
            user.players.Add(new PlayerDataProps(id, id));
        // There are eleven ids. Team 0 takes the last ten, without keeper_01, while teams 1 and 2
        // take the first ten, which hold keeper_01 but not striker_05.
        user.SaveTeam(0, ids[1..], 0);
        user.SaveTeam(1, ids[..10], 0);
        user.SaveTeam(2, ids[..10], 0);

        // keeper_01, a reserve outside the first team, is used up in an upgrade: the two other
        // teams get the one player they lack in its place.
        user.RemovePlayer(user.GetPlayerData("keeper_01"));
        // keeper_01 was at index 0 in teams 2 and 3, so striker_05, the only owned player outside
        // them, takes that slot.
        Assert.Equal("striker_05", user.team2PlayerIds[0]);
        Assert.Equal("striker_05", user.team3PlayerIds[0]);
        // The first team never held keeper_01, so it is left unchanged.
        Assert.Equal(ids[1..], user.team1PlayerIds);
    }

    [Fact]
    public void WithEveryCupUnlockedTheLastUnlockedIsTheNewest()
    {
        TestSupport.FreshStart();
        UserDataManager.Instance.InitUser(null);
        UserData user = UserDataManager.Instance.UserData;

        // Winning the later cups unlocks them in turn; the cups screen opens on the newest.
        Singleton<ProgressManager>.Instance.ResetTournamentsProgress();
        Singleton<ProgressManager>.Instance.UnlockTournament("cup_prison");
        Singleton<ProgressManager>.Instance.UnlockTournament("cup_olympic");
        // The cup unlocked last is the one recorded.
        Assert.Equal("cup_olympic", user.lastTournamentUnlocked);
    }
}
