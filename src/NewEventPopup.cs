/*
 * Announces an event when the popup starts. It picks a main event from EventChallengeManager's
 * list and fills the title, description, banner sprite, remaining-time text and reward icons from
 * it. Milestone events use text keys built from eventId and show the final milestone reward of
 * each listed event, up to the number of reward images. Other events show one reward in the second
 * image slot. Closing opens the events screen, and disabling the popup drops its references to the
 * events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class NewEventPopup : LordUIMsgBox
{
    public const string POPUP_NAME = "NewEventPopup";
    public Image imgBg;
    public Image[] imgRewards;
    public LordUITextMeshPro txtTimer;
    public LordUITextMeshPro txtDescription;
    IList<EventChallengeBase> events;
    EventChallengeBase mainEvent;

    void Start()
    {
        events = EventChallengeManager.Instance.GetEvents();
        // With more than one event, the last one marked as main tier wins; if none is marked,
        // the first event is used.
        if (events.Count == 1)
        {
            mainEvent = events[0];
        }
        else
        {
            foreach (var e in events)
            {
                if (e.GetDataBaseDefinition().isMainTier)
                {
                    mainEvent = e;
                }
            }
            if (mainEvent == null && events.Count > 0)
            {
                mainEvent = events[0];
            }
        }

        ShowTexts();
        ShowBanner();
        ShowTime();
        ShowRewards();
        PopupCloseEvent += OnCloseHandler;
    }

    void OnCloseHandler(LordUIMsgBox popup, MsgBoxResult result)
    {
        LordUIManager.Instance.ExecuteTransition("EventsScreen", null, false, null);
    }

    void ShowTexts()
    {
        if (mainEvent is IEventChallengeMilestones)
        {
            Title.text = LordUILocalization.Instance.GetText("Events", mainEvent.eventId + "MainTierTitle", "Event title");
            txtDescription.text = LordUILocalization.Instance.GetText("Events", mainEvent.eventId + "MainTierDesc", "Event Subtitle");
        }
        else
        {
            Title.text = LordUILocalization.Instance.GetText("Events", mainEvent.entry.title, "Event title");
            txtDescription.text = LordUILocalization.Instance.GetText("Events", mainEvent.entry.subTitle, "Event Subtitle");
        }

    }
    void ShowBanner()
    {
        imgBg.sprite = Resources.Load<Sprite>("Icons/Events/" + mainEvent.entry.bannerName);
    }

    void ShowTime()
    {
        // The end time is startDateTime plus durationInSecs. Mathf.Abs drops the sign, so an end
        // time in the past gives the same count as one equally far in the future. The int cast
        // truncates, so less than one second clears the text.
        DateTime endDate = mainEvent.entry.startDateTime.AddSeconds(mainEvent.entry.durationInSecs);
        float dif = Mathf.Abs((float)(endDate - DateTimeManager.Instance.GetLocalDateTime()).TotalSeconds);
        int currentTime = (int)dif;
        if (currentTime > 0)
        {
            txtTimer.text = string.Format(LordUILocalization.Instance.GetText("Events", "EndsIn", "ENDS IN {0}"), DateUtil.FormatTimeHMSCountdown(currentTime));
        }
        else
        {
            txtTimer.text = string.Empty;
        }

    }

    void ShowRewards()
    {
        if (mainEvent is IEventChallengeMilestones)
        {
            // Reward images beyond the event count are left as they are. Each filled image uses
            // the reward type and amount of the event's last milestone.
            for (int i = 0; i < events.Count; i++)
            {
                if (i < imgRewards.Length)
                {
                    var milestones = (events[i] as IEventChallengeMilestones).GetMilestones();
                    imgRewards[i].enabled = true;
                    var reward = RewardsViewManager.Instance.GetRewardIcon(milestones[milestones.Length - 1].rewardType, milestones[milestones.Length - 1].rewardAmount);
                    imgRewards[i].sprite = reward;
                }
            }
        }
        else
        {
            // Only the slot at index 1 is enabled and gets the entry's first reward; every other
            // slot is hidden.
            for (int i = 0; i < imgRewards.Length; i++)
            {
                imgRewards[i].enabled = i == 1;
                if (i == 1)
                {
                    var reward = RewardsViewManager.Instance.GetRewardIcon(mainEvent.entry.rewardType1, mainEvent.entry.rewardAmountOrId1);
                    imgRewards[i].sprite = reward;
                }
            }
        }
    }


    /// <summary>
    /// Clearing both fields lets the next Start pick the main event afresh. Otherwise a stale
    /// mainEvent would survive when no event is marked as main tier.
    /// </summary>
    void OnDisable()
    {
        events = null;
        mainEvent = null;
    }
}
