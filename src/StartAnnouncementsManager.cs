/*
 * Shows start-of-session announcements one at a time: reward screens named by StartRewardsChecker
 * first, then either a new-event popup or a rate-us or incentive prompt. ShowStartAnnuncements
 * picks and shows the first one. Each "EvnPrizeScreenClose" event then calls ShowNextAnnouncement
 * to move the chain on. currentAnnouncement and showingRewards carry the position between calls,
 * and NONE ends the chain, so Initialize must have run for closes to advance anything.
 */
using Prime31;
using UnityEngine;

public class StartAnnouncementsManager : Singleton<StartAnnouncementsManager>
{
    private StartRewardsChecker startRewardsChecker;

    /// <summary>
    /// NONE marks the chain as finished; close events that arrive then are ignored.
    /// </summary>
    private StartAnouncementsTypes currentAnnouncement = StartAnouncementsTypes.NONE;

    /// <summary>
    /// True while the current announcement came from the rewards checker; once false, a close event
    /// no longer asks the checker for another screen.
    /// </summary>
    private bool showingRewards = true;

    protected override void Initialize()
    {
        startRewardsChecker = Singleton<StartRewardsChecker>.Instance;
        // Closing a prize screen is what drives the chain; without this listener only the first
        // announcement would appear.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnPrizeScreenClose", ShowNextAnnouncement, "StartAnnouncementsManager");
    }

    public void ShowStartAnnuncements()
    {
        CheckRewards();
        ShowCurrentAnnouncement();
    }

    private void CheckRewards()
    {

        // The checker decides the next reward screen; with none left, the chain falls back to one
        // final announcement, e.g. NONE plus an event to announce gives NEW_EVENT.
        currentAnnouncement = startRewardsChecker.GetNextRewardScreen();

        if (currentAnnouncement == StartAnouncementsTypes.NONE)
        {
            showingRewards = false;
            if (MonoBehaviorSingleton<EventChallengeManager>.Instance.HasEventToAnnounce())
            {
                currentAnnouncement = StartAnouncementsTypes.NEW_EVENT;
            }
            else
            {
                currentAnnouncement = StartAnouncementsTypes.RATE_US_OR_INCENTIVE;
            }
        }
        else
        {
            showingRewards = true;
        }
    }

    private void ShowCurrentAnnouncement()
    {
        switch (currentAnnouncement)
        {
            case StartAnouncementsTypes.DAILY_REWARD:
                MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI("DailyRewards");
                break;
            case StartAnouncementsTypes.STARTER_PACK_REWARD:
                Singleton<RewardsViewManager>.Instance.ShowPrizeScreen(RewardType.STARTER_PACK_REWARD, PrizeItemType.GEMS, PrizeItemType.GEMS.ToString(), startRewardsChecker.StarterPackGems);
                break;
            case StartAnouncementsTypes.START_UP_GIFT:
                // With every gift shown on an earlier start, no message comes to close: the chain
                // goes on at once.
                if (!MonoBehaviorSingleton<StartUpGiftsManager>.Instance.ShowNextGift())
                    ShowNextAnnouncement(this, null);
                break;
            case StartAnouncementsTypes.NEW_EVENT:
                LordUIMsgBoxManager.Instance.ShowPopup("NewEventPopup");
                // Set to NONE at once, so any later close event stops the chain after this popup.
                currentAnnouncement = StartAnouncementsTypes.NONE;
                break;
            case StartAnouncementsTypes.RATE_US_OR_INCENTIVE:
                if (!MonoBehaviorSingleton<GameLogic>.Instance.ShowRateUsPopupIfNecessary(true))
                {
                    MonoBehaviorSingleton<IncentiveManager>.Instance.ActivateIncentive();
                }
                // Rate-us and incentive are both final: whichever is shown, the chain ends here.
                currentAnnouncement = StartAnouncementsTypes.NONE;
                break;
            default:
                break;
        }
    }

    private void ShowNextAnnouncement(object sender, GameEvent e)
    {
        if (currentAnnouncement == StartAnouncementsTypes.NONE)
            return;

        if (showingRewards)
        {
            // Startup gifts step through the gift manager's prizes; while it reports more, the
            // announcement stays START_UP_GIFT.
            if (currentAnnouncement == StartAnouncementsTypes.START_UP_GIFT)
            {
                if (!MonoBehaviorSingleton<StartUpGiftsManager>.Instance.ShowNextPrize())
                {
                    // With no prizes left, the chain goes straight to the event or rate-us step
                    // without asking the checker again.
                    showingRewards = false;
                    if (MonoBehaviorSingleton<EventChallengeManager>.Instance.HasEventToAnnounce())
                    {
                        currentAnnouncement = StartAnouncementsTypes.NEW_EVENT;
                    }
                    else
                    {
                        currentAnnouncement = StartAnouncementsTypes.RATE_US_OR_INCENTIVE;
                    }
                }
            }
            else
                CheckRewards();
        }
        ShowCurrentAnnouncement();
    }
}
