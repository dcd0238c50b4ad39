/*
 * Runs full game starts from a saved user and checks what each start hands out. The tests cover
 * the daily reward on two days running, one payout each for a finished mission and challenge, and
 * a start-up gift already shown that no longer holds back the next announcement. Play resets the
 * engine and drops the start-up singletons, so that each start behaves like a new process. It then
 * runs the given console commands through Program.Main and reads back the saved user.
 */
using System.IO;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public partial class StartTests
{
    [Fact]
    public void DailyRewardsOfDayOneAndTheNextDayReachTheSavedUser()
    {
        string savedUser = ReturningUser();
        string closeRewards = "frames 300\nclick DailyRewards/closeButton\nframes 30\n";

        UserData user = Play(savedUser, closeRewards, false);
        Assert.Equal(200, user.softCurrency);
        Assert.Equal(0, user.hardCurrency);

        // The cheat time machine moves the clock a day on: day 2 gives 5 gems.
        user = Play(user.ToJson(), closeRewards, true);
        // Each start begins from the previous start's saved JSON, so day one's payout carries
        // over: the skullies stay at 200 and only the 5 gems are new.
        Assert.Equal(200, user.softCurrency);
        Assert.Equal(5, user.hardCurrency);
    }

    [Fact]
    public void AFinishedMissionAndChallengeAreClaimedOnceFromTheirScreens()
    {
        UserData user = UserData.FromJson(ReturningUser());
        ChallengeMissionUserData mission = user.missionsData[0];
        ChallengeMissionUserData challenge = user.challengesData[0];
        // Setting progress to the completion value before the start makes both rows claimable
        // without playing.
        mission.missionProgress = mission.missionComplete;
        challenge.missionProgress = challenge.missionComplete;
        MissionsEntry missionEntry = MissionsMasterList.Instance.GetMissionsEntry(mission.missionId);
        ChallengesEntry challengeEntry = ChallengesMasterList.Instance.GetChallengesEntry(challenge.missionId);

        // Each claim button is clicked twice. The totals checked below equal one payout per entry,
        // so the second click must add nothing.
        user = Play(user.ToJson(), "frames 300\n"
            + "click ChallengesAndMissionsButtons/missionsButton\nframes 30\n"
            + "click MissionToClaim/claimButton\nframes 30\nclick MissionToClaim/claimButton\nframes 30\n"
            + "click MissionCompleted/clearButton\nframes 30\n"
            + "click ChallengesAndMissionsButtons/challengesButton\nframes 30\n"
            + "click ChallengeToClaim/claimButton\nframes 30\nclick ChallengeToClaim/claimButton\nframes 30\n", false);

        Assert.True(user.missionsData[0].missionClaimed);
        // The claimed row switched to its completed look, whose clear button cleared it.
        Assert.True(user.missionsData[0].missionCleared);
        Assert.True(user.challengesData[0].missionClaimed);
        Assert.Equal(missionEntry.skullies + challengeEntry.skullies, user.softCurrency);
        Assert.Equal(missionEntry.gems + challengeEntry.gems, user.hardCurrency);
        Assert.Equal(MissionBaseItem.MISSION_POINTS, user.missionGlobalProgress);
    }

    [Fact]
    public void AStartUpGiftShownOnAnEarlierStartLetsTheDaysAnnouncementsGoOn()
    {
        string savedUser = ReturningUser();
        ServerState state = new ServerState();
        state.StartupGifts.Add("{\"id\": 7, \"msg\": \"Welcome back\", \"giftStrings\": \"{\\\"content\\\": []}\"}");
        using (StandInServer server = new StandInServer(TestSupport.FreePort(), state))
        {
            server.Start();
            Release(savedUser);
            Singleton<StartRewardsChecker>.Release();
            Singleton<StartAnnouncementsManager>.Release();
            Singleton<CommandsManager>.Release();
            PlayerPrefs.SetString(GameServer.BaseURLKey, server.BaseURL);
            // Both flags are set after Release, since its Reset empties PlayerPrefs. They mark
            // gift 7 as claimed and shown, so the start must pass it by and move on.
            PlayerPrefs.SetInt("ClaimedStartupGift_7", 1);
            PlayerPrefs.SetInt("ShowedStartupGift_7", 1);
            System.Console.SetIn(new StringReader("frames 300\nclick DailyRewards/closeButton\nframes 30\nclick PrizeScreen/closeButton\nframes 30\n"));
            Program.Main();
        }
        Assert.True(LordUIManager.Instance.IsActive(NewEventPopup.POPUP_NAME));
    }

    /// <summary>
    /// Runs the start's commands for the saved user (with the cheat clock a day on, if asked) and
    /// gives the user it saved on quitting.
    /// </summary>
    static UserData Play(string savedUser, string commands, bool nextDay)
    {
        Release(savedUser);
        // A new process would start the day's announcements afresh.
        Singleton<StartRewardsChecker>.Release();
        Singleton<StartAnnouncementsManager>.Release();
        if (nextDay)
        {
            // These are set after Release for the same reason, since Reset would wipe them.
            PlayerPrefs.SetInt("CHEATS_ENABLED", 1);
            PlayerPrefs.SetInt("CHEATS_TIME_MACHINE", 24);
        }
        System.Console.SetIn(new StringReader(commands));
        Program.Main();
        return UserData.FromJson(PlayerPrefs.GetString(UserDataManager.USER_DATA_KEY));
    }
}
