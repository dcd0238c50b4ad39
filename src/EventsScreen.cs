/*
 * Draws the events screen from EventChallengeManager's state whenever Refresh runs, which happens
 * on setup and on each EvnRefreshEvent while the screen is up. Refresh picks one view for the
 * opened event by its type. With no event opened, it fills the row pool with the events on now, or
 * shows the empty view when there are none. The chosen view gets the event and a state read from
 * the user data. Update passes it the local time every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The events screen: with no event opened it lists the events on now (one row each), with one
/// opened it shows that event's view (tiers, penalties or a single match) in its start, progress
/// or claim state. It redraws on EvnRefreshEvent.
/// </summary>
public class EventsScreen : LordUIScreen
{
    public static bool showTransition = false;

    public EventItemList[] eventItems;
    public NoEventsView noEventsView;
    public EventTierView tierView;
    public EventPenaltyView penaltyView;
    public BasicEventItem matchView;

    BasicEventItem shownView;

    protected override void InitCommon()
    {
        // The listener is removed under the same key in OnAboutToBeHidden.
        GameEventDispatcher.Instance.AddListener(EvnRefreshEvent.NAME, OnRefreshEvent, GUIKey());
        // Clears the updated-this-session flag, so the main menu stops sending the user here.
        MonoBehaviorSingleton<EventChallengeManager>.Instance.SetCurrentEventUpdateShown();
        Refresh();
    }

    protected override void OnAboutToBeHidden()
    {
        GameEventDispatcher.Instance.RemoveListener(EvnRefreshEvent.NAME, OnRefreshEvent, GUIKey());
    }

    string GUIKey()
    {
        return "EventsScreen";
    }

    void OnRefreshEvent(object sender, GameEvent e)
    {
        Refresh();
    }

    void Refresh()
    {
        EventChallengeManager manager = MonoBehaviorSingleton<EventChallengeManager>.Instance;
        EventChallengeBase opened = manager.currentOpenedEvent;
        IList<EventChallengeBase> events = manager.GetEvents();

        // Stays null when no event is opened, and that selects the list of events.
        shownView = null;
        if (opened != null)
        {
            // Tiers are matched by interface first. Any opened event that is neither a tier nor an
            // EventChallengePenalty gets the match view.
            if (opened is IEventChallengeMilestones)
                shownView = tierView;
            else if (opened is EventChallengePenalty)
                shownView = penaltyView;
            else
                shownView = matchView;
        }

        // When shownView is null, all three views are hidden.
        SetActive(tierView, shownView == tierView);
        SetActive(penaltyView, shownView == penaltyView);
        SetActive(matchView, shownView == matchView);

        for (int i = 0; i < eventItems.Length; i++)
        {
            // The rows form a fixed pool. With three rows and two events, rows 0 and 1 are filled
            // and row 2 is hidden; events beyond the pool are never shown.
            bool show = shownView == null && i < events.Count;
            eventItems[i].gameObject.SetActive(show);
            if (show)
                eventItems[i].UpdateView(events[i]);
        }

        if (noEventsView != null)
        {
            noEventsView.gameObject.SetActive(shownView == null && events.Count == 0);
            if (shownView == null && events.Count == 0)
                noEventsView.ShowNoEvents();
        }

        if (shownView != null)
        {
            UserData userData = Singleton<UserDataManager>.Instance.UserData;
            shownView.UpdateView(opened);
            // A pending claim wins over the play count. A freshly opened event has zero plays,
            // since OpenEvent resets them, so it shows start.
            if (userData.currentOpenedEventRewardClaimPending)
                shownView.ShowClaim();
            else if (userData.currentOpenedEventPlays == 0)
                shownView.ShowStart();
            else
                shownView.ShowProgress();
        }
    }

    /// <summary>
    /// A missing view is skipped, so the screen still works without it.
    /// </summary>
    static void SetActive(BasicEventItem view, bool active)
    {
        if (view != null)
            view.gameObject.SetActive(active);
    }

    protected override void Update()
    {
        // The clock only feeds the opened event's view; the list rows get no per-frame update.
        if (shownView != null)
            shownView.UpdateTime(MonoBehaviorSingleton<DateTimeManager>.Instance.GetLocalDateTime());
    }
}
