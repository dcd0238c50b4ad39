/*
 * Exercises EventChallengeManager over a new user and checks the bookkeeping it keeps in UserData.
 * NewUserWithEvents resets the engine, makes a new user, reads the player, team and event master
 * lists and then loads the events. OpenPenaltyTier opens the penalty tier event. The tests cover
 * spending energy, lost and won results, milestone rewards, and the events screen shown once on
 * return from a played event.
 */
using UnityEngine;
using Xunit;

public class EventTests
{
    static UserData NewUserWithEvents()
    {
        EngineHost.Reset();
        // Released so that InitUser runs on a new manager, not on one left over from another test.
        Singleton<UserDataManager>.Release();
        Singleton<UserDataManager>.Instance.InitUser(null);
        // All three master lists are read before LoadEvents is called.
        MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.ReadMasterList(null, true, null);
        MasterList<TeamMasterList, TeamEntry>.Instance.ReadMasterList(null, true, null);
        MasterList<EventsMasterList, EventsEntry>.Instance.ReadMasterList(null, true, null);
        MonoBehaviorSingleton<EventChallengeManager>.Instance.LoadEvents();
        return Singleton<UserDataManager>.Instance.UserData;
    }

    static EventChallengeManager OpenPenaltyTier()
    {
        EventChallengeManager manager = MonoBehaviorSingleton<EventChallengeManager>.Instance;
        manager.OpenEvent(MasterList<EventsMasterList, EventsEntry>.Instance.GetEntryById("event_penalty_tier_1"));
        return manager;
    }

    [Fact]
    public void PlayingATierSpendsEnergyAndRecordsTheResult()
    {
        UserData user = NewUserWithEvents();
        EventChallengeManager manager = OpenPenaltyTier();
        // The tier's energy count; opening the event copies it into the user's counter.
        int energies = (manager.currentOpenedEvent as IEventChallengeEnergy).GetEnergies();
        Assert.Equal(energies, user.currentOpenedEventEnergies);

        Assert.True(manager.PlayEvent());
        Assert.True(manager.isPlaying);
        // One play costs one energy and sets the user's energy to recovering.
        Assert.Equal(energies - 1, user.currentOpenedEventEnergies);
        Assert.True(user.currentOpenedEventIsRecoveringEnergy);

        // A loss stops the play, counts one loss and records Lost as the event's result.
        manager.SetOpenedEventLost();
        Assert.False(manager.isPlaying);
        Assert.Equal(1, user.currentOpenedEventLostCount);
        Assert.Equal(EventResult.Lost, manager.currentOpenedEvent.GetEventResult().currentEventResult);
    }

    [Fact]
    public void ReachingAMilestoneMakesItsRewardClaimableOnce()
    {
        UserData user = NewUserWithEvents();
        EventChallengeManager manager = OpenPenaltyTier();
        IEventChallengeMilestones tier = (IEventChallengeMilestones)manager.currentOpenedEvent;

        // Exactly the first milestone's points: slot 0 goes to 1 (claimable), the step goes to 1
        // and a claim becomes pending.
        manager.SetOpenedEventWon(tier.GetMilestoneAccumPoints(0));
        Assert.Equal(1, user.currentOpentEventClaimedRewards[0]);
        Assert.Equal(1, user.currentOpenedEventStep);
        Assert.True(user.currentOpenedEventRewardClaimPending);

        // Claimed, then more points that do not reach the next milestone: nothing new to claim.
        user.currentOpentEventClaimedRewards[0] = 2;
        // One more point does not reach the second milestone, so slot 0 keeps its 2, slot 1 stays
        // 0 and the step stays at 1.
        manager.SetOpenedEventWon(1);
        Assert.Equal(2, user.currentOpentEventClaimedRewards[0]);
        Assert.Equal(0, user.currentOpentEventClaimedRewards[1]);
        Assert.Equal(1, user.currentOpenedEventStep);
    }

    [Fact]
    public void BackFromAPlayTheMainMenuShowsTheEventsScreenOnce()
    {
        StartTests.Launch(StartTests.ReturningUser(), () => LordUIManager.Instance.IsActive("MainMenu"));
        EventChallengeManager manager = OpenPenaltyTier();
        Assert.True(manager.PlayEvent());
        // A bounded wait of at most 600 frames for the match manager; it ends either way, and
        // later assertions catch a failure.
        for (int i = 0; i < 600 && !MatchManager.IsAvailable(); i++)
            EngineHost.RunFrame();

        // The play is left as the pause screen leaves it: lost, back to the menus.
        manager.SetOpenedEventLost();
        // Back to the menus, which should open on the events screen.
        GameLogic.Instance.LoadManagerScene();
        for (int i = 0; i < 600 && !LordUIManager.Instance.IsActive("EventsScreen"); i++)
            EngineHost.RunFrame();
        Assert.True(LordUIManager.Instance.IsActive("EventsScreen"));

        // Escape leaves the events screen. Ten extra frames after the main menu appears check that
        // the events screen does not open again.
        EngineHost.PressKey(KeyCode.Escape);
        for (int i = 0; i < 600 && !LordUIManager.Instance.IsActive("MainMenu"); i++)
            EngineHost.RunFrame();
        EngineHost.RunFrames(10);
        Assert.False(LordUIManager.Instance.IsActive("EventsScreen"));
    }
}
