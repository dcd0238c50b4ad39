using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The events on now (the visible rows of the events catalog) and the one the user opened. The
/// opened event's progress lives in the user data (currentOpenedEvent...): plays, won and lost
/// counts, points and step for tiers, the claim state of each milestone (0 not reached, 1 reached,
/// 2 claimed) and the energies, one spent per play and one recovered every GetEnergyTimeRecover
/// seconds up to GetEnergies.
/// </summary>
public class EventChallengeManager : MonoBehaviorSingleton<EventChallengeManager>
{
    public EventChallengeBase currentOpenedEvent;
    /// <summary>
    /// True from PlayEvent until the play's result is recorded.
    /// </summary>
    public bool isPlaying;

    List<EventChallengeBase> events = new List<EventChallengeBase>();
    bool currentEventUpdatedThisSession;

    UserData UserData
    {
        get { return Singleton<UserDataManager>.Instance.UserData; }
    }

    public void LoadEvents()
    {
        events.Clear();
        foreach (EventsEntry entry in MasterList<EventsMasterList, EventsEntry>.Instance.Entries)
        {
            if (entry.visible)
                events.Add(CreateEvent(entry));
        }

        currentOpenedEvent = FindEvent(UserData.currentOpenedEvent);
        // An opened event that is over (or gone from the catalog) is closed.
        if (currentOpenedEvent == null && !string.IsNullOrEmpty(UserData.currentOpenedEvent))
            CloseEvent();
    }

    static EventChallengeBase CreateEvent(EventsEntry entry)
    {
        switch (entry.eventType)
        {
            case FFEventType.EvnPenaltiesChallenge:
                return new EventChallengePenalty(entry);
            case FFEventType.EvnMatchChallenge:
                return new EventChallengeMatch(entry);
            case FFEventType.EvnPenaltiesMilestonesChallenge:
                return new EventTierPenaltyModel(entry);
            case FFEventType.EvnMatchMilestonesChallenge:
                return new EventTierMatchModel(entry);
            default:
                return new EventTierKickToTargetsModel(entry);
        }
    }

    EventChallengeBase FindEvent(string eventId)
    {
        if (string.IsNullOrEmpty(eventId))
            return null;
        return events.Find(e => e.eventId == eventId);
    }

    public IList<EventChallengeBase> GetEvents()
    {
        return events;
    }

    public T GetCurrentEventData<T>() where T : EventChallengeBaseDataDefinition
    {
        return currentOpenedEvent == null ? null : currentOpenedEvent.GetDataDefinition<T>();
    }

    public void GetEventChallengeTexts(EventsEntry entry, out string title, out string subtitle)
    {
        title = LordUILocalization.Instance.GetText("Events", entry.title, entry.title);
        subtitle = LordUILocalization.Instance.GetText("Events", entry.subTitle, entry.subTitle);
    }

    public bool IsEventStarted(EventsEntry entry)
    {
        return MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime() >= entry.startDateTime;
    }

    public bool EventWasAlreadyPlayed(string eventId)
    {
        return UserData.playedEvents.Contains(eventId);
    }

    /// <summary>
    /// True once a day while an event is on; the day is remembered in the user data.
    /// </summary>
    public bool HasEventToAnnounce()
    {
        if (events.Count == 0)
            return false;
        long today = MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime().Ticks / TimeSpan.TicksPerDay;
        if (UserData.eventAnnouncementLastDayShown == today)
            return false;
        UserData.eventAnnouncementLastDayShown = today;
        return true;
    }

    /// <summary>
    /// True from a play until the events screen shows its update (the main menu sends the user
    /// there once).
    /// </summary>
    public bool IsCurrentEventUpdatedThisSession()
    {
        return currentEventUpdatedThisSession;
    }

    public void SetCurrentEventUpdateShown()
    {
        currentEventUpdatedThisSession = false;
    }

    /// <summary>
    /// Opens an event (its entry fee already paid): its progress starts afresh, with full energies
    /// and every milestone not reached.
    /// </summary>
    public void OpenEvent(EventsEntry entry)
    {
        currentOpenedEvent = FindEvent(entry.Id);
        UserData data = UserData;
        ResetOpenedEventProgress(data);
        data.currentOpenedEvent = entry.Id;
        data.currentOpenedEventStepCount = entry.steps;

        IEventChallengeMilestones milestones = currentOpenedEvent as IEventChallengeMilestones;
        if (milestones != null)
        {
            data.currentOpenedEventStepCount = milestones.GetNumMilestones();
            for (int i = 0; i < milestones.GetNumMilestones(); i++)
                data.currentOpentEventClaimedRewards.Add(0);
        }
        IEventChallengeEnergy energy = currentOpenedEvent as IEventChallengeEnergy;
        if (energy != null)
            data.currentOpenedEventEnergies = energy.GetEnergies();

        if (!data.playedEvents.Contains(entry.Id))
            data.playedEvents.Add(entry.Id);
        Singleton<UserDataManager>.Instance.Save(true);
    }

    public void CloseEvent()
    {
        isPlaying = false;
        currentOpenedEvent = null;
        ResetOpenedEventProgress(UserData);
        Singleton<UserDataManager>.Instance.Save(true);
    }

    static void ResetOpenedEventProgress(UserData data)
    {
        data.currentOpenedEvent = null;
        data.currentOpenedEventPlays = 0;
        data.currentOpenedEventWonCount = 0;
        data.currentOpenedEventLostCount = 0;
        data.currentOpenedEventRewardClaimPending = false;
        data.currentOpenedEventStepCount = 1;
        data.currentOpenedEventStep = 0;
        data.currentOpenedEventPoints = 0;
        data.currentOpenedEventPointsLastShown = 0;
        data.currentOpenedEventEnergies = 0;
        data.currentOpenedEventIsRecoveringEnergy = false;
        data.currentOpenedEventEnergyRecoverTime = 0;
        if (data.currentOpentEventClaimedRewards == null)
            data.currentOpentEventClaimedRewards = new List<int>();
        data.currentOpentEventClaimedRewards.Clear();
    }

    /// <summary>
    /// Plays the opened event: an energy event spends one energy (and refuses with none left),
    /// then the event's match or mini game starts.
    /// </summary>
    public bool PlayEvent()
    {
        if (currentOpenedEvent == null)
            return false;
        UserData data = UserData;
        IEventChallengeEnergy energy = currentOpenedEvent as IEventChallengeEnergy;
        if (energy != null)
        {
            RecoverEnergies();
            if (data.currentOpenedEventEnergies <= 0)
                return false;
            data.currentOpenedEventEnergies--;
            if (!data.currentOpenedEventIsRecoveringEnergy)
            {
                data.currentOpenedEventIsRecoveringEnergy = true;
                data.currentOpenedEventEnergyRecoverTime = Now().Ticks;
            }
        }
        data.currentOpenedEventPlays++;
        currentOpenedEvent.GetEventResult().currentEventResult = EventResult.NotPlayed;
        isPlaying = true;
        currentEventUpdatedThisSession = true;
        Singleton<UserDataManager>.Instance.Save(true);

        StartEventMatch();
        return true;
    }

    void StartEventMatch()
    {
        switch (currentOpenedEvent.entry.eventType)
        {
            case FFEventType.EvnPenaltiesChallenge:
            case FFEventType.EvnPenaltiesMilestonesChallenge:
                MonoBehaviorSingleton<GameLogic>.Instance.LoadMatchScene(MatchModeType.ShooterPenaltyChallenge);
                break;
            case FFEventType.EvnMatchChallenge:
            case FFEventType.EvnMatchMilestonesChallenge:
                MonoBehaviorSingleton<GameLogic>.Instance.LoadMatchScene(MatchModeType.Classic7vs7);
                break;
            case FFEventType.EvnKickToTargetsMilestonesChallenge:
                StartMatchInfo.gameModeType = MatchModeType.KickToTargets;
                MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("hud", null, false, null);
                MonoBehaviorSingleton<GameLogic>.Instance.ChangeState(GameLogic.GameLogicStates.MATCH);
                MonoBehaviorSingleton<SceneLoader>.Instance.ToMatchScene(0);
                break;
        }
    }

    /// <summary>
    /// Records a won play. A tier adds the points scored: every milestone they reach is marked
    /// reached (its reward to be claimed once), and reaching the last wins the event.
    /// </summary>
    public void SetOpenedEventWon(int points)
    {
        isPlaying = false;
        if (currentOpenedEvent == null)
            return;
        UserData data = UserData;
        data.currentOpenedEventWonCount++;
        currentOpenedEvent.GetEventResult().currentEventResult = EventResult.Won;

        IEventChallengeMilestones milestones = currentOpenedEvent as IEventChallengeMilestones;
        if (milestones != null)
        {
            data.currentOpenedEventPoints += points;
            while (data.currentOpenedEventStep < milestones.GetNumMilestones()
                && data.currentOpenedEventPoints >= milestones.GetMilestoneAccumPoints(data.currentOpenedEventStep))
            {
                data.currentOpentEventClaimedRewards[data.currentOpenedEventStep] = 1;
                data.currentOpenedEventRewardClaimPending = true;
                data.currentOpenedEventStep++;
            }
            if (data.currentOpenedEventStep >= milestones.GetNumMilestones() && !data.wonEvents.Contains(currentOpenedEvent.eventId))
                data.wonEvents.Add(currentOpenedEvent.eventId);
        }
        else
        {
            data.currentOpenedEventStep = data.currentOpenedEventStepCount;
            data.currentOpenedEventRewardClaimPending = true;
        }
        Singleton<UserDataManager>.Instance.Save(true);
    }

    public void SetOpenedEventLost()
    {
        isPlaying = false;
        if (currentOpenedEvent == null)
            return;
        UserData.currentOpenedEventLostCount++;
        currentOpenedEvent.GetEventResult().currentEventResult = EventResult.Lost;
        Singleton<UserDataManager>.Instance.Save(true);
    }

    public void SetOpenedEventNotPlayed()
    {
        isPlaying = false;
        if (currentOpenedEvent == null)
            return;
        currentOpenedEvent.GetEventResult().currentEventResult = EventResult.NotPlayed;
        Singleton<UserDataManager>.Instance.Save(true);
    }

    /// <summary>
    /// Every reward of the opened event has been claimed: the event counts as won.
    /// </summary>
    public void EventRewardClaimed()
    {
        if (currentOpenedEvent == null)
            return;
        UserData data = UserData;
        data.currentOpenedEventRewardClaimPending = false;
        if (!data.wonEvents.Contains(currentOpenedEvent.eventId))
            data.wonEvents.Add(currentOpenedEvent.eventId);
        Singleton<UserDataManager>.Instance.Save(true);
    }

    /// <summary>
    /// Seconds since the energy being recovered started recovering (0 when none is).
    /// </summary>
    public float GetTimeFromRecoverInSecs()
    {
        if (!UserData.currentOpenedEventIsRecoveringEnergy)
            return 0f;
        return (float)(Now() - new DateTime(UserData.currentOpenedEventEnergyRecoverTime)).TotalSeconds;
    }

    void RecoverEnergies()
    {
        IEventChallengeEnergy energy = currentOpenedEvent as IEventChallengeEnergy;
        UserData data = UserData;
        if (energy == null || !data.currentOpenedEventIsRecoveringEnergy)
            return;
        long recoverTicks = Math.Max(1, energy.GetEnergyTimeRecover()) * TimeSpan.TicksPerSecond;
        long now = Now().Ticks;
        while (data.currentOpenedEventIsRecoveringEnergy && now - data.currentOpenedEventEnergyRecoverTime >= recoverTicks)
        {
            data.currentOpenedEventEnergies++;
            data.currentOpenedEventEnergyRecoverTime += recoverTicks;
            data.currentOpenedEventIsRecoveringEnergy = data.currentOpenedEventEnergies < energy.GetEnergies();
        }
    }

    void Update()
    {
        if (currentOpenedEvent != null && Singleton<UserDataManager>.Instance.UserData != null)
            RecoverEnergies();
    }

    static DateTime Now()
    {
        return MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime();
    }

    /// <summary>
    /// The rival's level in a match tier grows over its milestones.
    /// </summary>
    public int OverrideTeamOpponentLevel()
    {
        EventTierMatchModel model = currentOpenedEvent as EventTierMatchModel;
        return model == null ? 0 : model.GetRivalLevel(UserData.currentOpenedEventStep);
    }

    /// <summary>
    /// In a penalty tier the rival goalkeeper's level grows over its milestones.
    /// </summary>
    public void OverrideTeamOpponentPayerLevel(Team team)
    {
        EventTierPenaltyModel model = currentOpenedEvent as EventTierPenaltyModel;
        if (model == null || team == null)
            return;
        PlayerLogic goalKeeper = team.GetGoalKeeper();
        if (goalKeeper != null)
            goalKeeper.GetProps().progressData.absLevel = Mathf.Max(1, model.GetGoalkeeperLevel(UserData.currentOpenedEventStep));
    }
}
