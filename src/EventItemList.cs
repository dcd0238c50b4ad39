/*
 * Renders one event entry in a list and handles the player's attempt to enter it. UpdateView reads
 * the user's played and won events to pick the entry fee, the layout state and any level or
 * mission lock, and stores the lock flags that EnterEvent checks later. EnterEvent then charges
 * the fee: free entries open at once, soft currency is checked and deducted directly, and hard
 * currency goes through a confirmation popup whose callback rechecks the balance before deducting.
 * Each successful path ends in OpenEvent, which opens the event and broadcasts a refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class EventItemList : MonoBehaviour {
	public LordUILayout lordUILayout;
	public Image imgCoinButtonEnter;
	public Image imgReward;
	public LordUITextMeshPro txtRewardAmount;
	public LordUITextMeshPro txtStageTitle;
	public LordUITextMeshPro txtTitle;
	public LordUITextMeshPro txtLabelCompleted;
	public LordUITextMeshPro txtJoinFreeButtonEnter;
	public LordUITextMeshPro txtDescriptionButtonEnter;
	public LordUITextMeshPro txtAmountButtonEnter;
	public LordUITextMeshPro txtRequirementLvlLock;
	public Button enterButton;
	public GameObject goStageBlocker;
	public LordUITextMeshPro txtStageBlocker;

	LordUILocalization lordUILocalization;
	EventChallengeManager eventChallengeManager;
	UserDataManager userDataManager;
	RewardsViewManager rewardsViewManager;
	protected LordUIMsgBoxManager lordUIMsgBoxManager;
	private EventChallengeBase eventChallenge;
	/// <summary>
	/// Set by UpdateView; EnterEvent, OpenEvent and the popup texts all read this entry.
	/// </summary>
	private EventsEntry eventEntry;	
	/// <summary>
	/// Lock flags are rewritten on each UpdateView call and read by EnterEvent to show a popup
	/// instead of entering.
	/// </summary>
	private bool isLockedByLevel;
	private bool isLockedByMission;
	/// <summary>
	/// Fee and currency are chosen in EnterEvent and kept here so the confirmation popup and its
	/// later TierBuyConfirm callback use the same values.
	/// </summary>
	private int currentEntryFee;
	private CurrencyType currentCurrencyType;

	/// <summary>
	/// Caches the singleton managers and wires the enter button once for the component's lifetime.
	/// </summary>
	void Awake() {
		lordUILocalization = LordUILocalization.Instance;
		eventChallengeManager = EventChallengeManager.Instance;
		userDataManager = UserDataManager.Instance;
		rewardsViewManager = RewardsViewManager.Instance; ;
		lordUIMsgBoxManager = LordUIMsgBoxManager.Instance;

		enterButton.onClick.AddListener(EnterEvent);
	}

	void Update() {

	}

	void OnDestroy() {
		eventEntry = null;
		lordUILayout = null;
		lordUILocalization = null;
		eventChallengeManager = null;
		userDataManager = null;
		rewardsViewManager = null;
		lordUIMsgBoxManager = null;
	}

	/// <summary>
	/// Must run before EnterEvent is used, since it sets eventEntry and the lock flags that method
	/// reads.
	/// </summary>
	public virtual void UpdateView(EventChallengeBase eventChallenge) {
		this.eventChallenge = eventChallenge;
		this.eventEntry = eventChallenge.entry;
		EventChallengeBaseDataDefinition eventDataBaseDefinition = eventChallenge.GetDataBaseDefinition();

		txtStageTitle.text = lordUILocalization.GetText("Events", eventEntry.title, "BAD TEXT");
		txtTitle.text = lordUILocalization.GetText("Events", eventEntry.subTitle, "BAD TEXT");
		txtLabelCompleted.text = lordUILocalization.GetText("EventsScreen", "TierCompletedLabel", "BAD TEXT");

		// A first entry charges entryFee1 in currencyType1; once the id is in playedEvents,
		// entryFeeN and currencyTypeN apply. For example, an event with entryFee1 of 0 and
		// entryFeeN of 20 shows Join Free until the first play, then 20.
		int entryFeeCurrent = userDataManager.UserData.playedEvents.Contains(eventEntry.Id) ? eventEntry.entryFeeN : eventEntry.entryFee1;
		CurrencyType curencyType = userDataManager.UserData.playedEvents.Contains(eventEntry.Id) ? eventEntry.currencyTypeN : eventEntry.currencyType1;
		if (entryFeeCurrent > 0) {
			imgCoinButtonEnter.enabled = true;
			txtAmountButtonEnter.enabled = true;
			// Only HARD_CASH shows the gem icon; every other currency type shows the coin icon.
			imgCoinButtonEnter.sprite = IconFactory.Instance.GetIcon((curencyType == CurrencyType.HARD_CASH ? "GemIcon" : "CoinIcon"));
			txtAmountButtonEnter.text = entryFeeCurrent.ToString();
			txtDescriptionButtonEnter.text = lordUILocalization.GetText("Events", "EntryFee", "BAD TEXT");
			txtDescriptionButtonEnter.enabled = true;
			txtJoinFreeButtonEnter.enabled = false;
		}
		else {
			imgCoinButtonEnter.enabled = false;
			txtAmountButtonEnter.enabled = false;
			txtJoinFreeButtonEnter.text = lordUILocalization.GetText("Events", "JoinFree", "BAD TEXT");
			txtDescriptionButtonEnter.enabled = false;
			txtJoinFreeButtonEnter.enabled = true;
		}

		// Locks
		isLockedByLevel = false;
		// The view is reset to Available with the button shown and the blocker hidden, so no lock
		// from an earlier call survives.
		isLockedByMission = false;
		lordUILayout.LoadFromLayout("Available");
		enterButton.gameObject.SetActive(true);
		goStageBlocker.SetActive(false);
		// The checks are exclusive and ordered: a won event is never flagged as locked, and the
		// level lock wins over the mission lock. For example, a won event with minUserLevel 10 and
		// a level 5 user still shows Completed, and it stays enterable if canRetryIfWon is set.
		if (userDataManager.UserData.wonEvents.Contains(eventEntry.Id)) {
			lordUILayout.LoadFromLayout("Completed");
			enterButton.gameObject.SetActive(eventEntry.canRetryIfWon);
		} else if (eventEntry.minUserLevel > userDataManager.UserData.userLevel) {
			isLockedByLevel = true;
			txtRequirementLvlLock.enabled = true;
			txtRequirementLvlLock.text = string.Format(lordUILocalization.GetText("Events", "MinLevel", "BAD TEXT"), eventEntry.minUserLevel);
			lordUILayout.LoadFromLayout("Blocked");
		} else if (!string.IsNullOrEmpty(eventDataBaseDefinition.requirement) && !userDataManager.UserData.wonEvents.Contains(eventDataBaseDefinition.requirement)) {
			isLockedByMission = true;
			txtRequirementLvlLock.enabled = false;
			goStageBlocker.SetActive(true);
			EventsEntry eventBlocker = EventsMasterList.Instance.GetEntryById(eventDataBaseDefinition.requirement);
			txtStageBlocker.text = string.Format(lordUILocalization.GetText("Events", "EventLocked", "BAD TEXT"), lordUILocalization.GetText("Events", eventBlocker.title, "BAD TEXT"));
		}

		enterButton.interactable = !(isLockedByLevel || isLockedByMission);

		// Milestone events show their final milestone's reward, and other events show the entry's
		// first reward. A null or empty milestone array leaves the reward image and text as they
		// were.
		if (eventChallenge is IEventChallengeMilestones) {
			IEventChallengeMilestones eventMilestones = (IEventChallengeMilestones)eventChallenge;
			EventMilestoneBaseDataDefinition[] steps = eventMilestones.GetMilestones();
			if (steps != null && steps.Length > 0) {
				ShowMilestonesRewards(steps);
			}
		}
		else {
			ShowEventReward(eventEntry.rewardType1, eventEntry.rewardAmountOrId1, eventEntry.rewardType2, eventEntry.rewardAmountOrId2);
		}
	}

	/// <summary>
	/// Reads the last element, so the caller must pass a non-empty array.
	/// </summary>
	void ShowMilestonesRewards(EventMilestoneBaseDataDefinition[] steps) {
        // get last reward
        EventMilestoneBaseDataDefinition step = steps[steps.Length - 1];
        Sprite icon = rewardsViewManager.GetRewardIcon(step.rewardType, step.rewardAmount);

        imgReward.sprite = icon;
		txtRewardAmount.text = rewardsViewManager.GetPrizeDescription(step.rewardType, step.rewardAmount);
	}

	void ShowEventReward(PrizeItemType prizeItemType1, string rewardId1, PrizeItemType prizeItemType2, string rewardId2) {
		Sprite icon = rewardsViewManager.GetRewardIcon(prizeItemType1, rewardId1);

		imgReward.sprite = icon;
		txtRewardAmount.text = rewardsViewManager.GetPrizeDescription(prizeItemType1, rewardId1);
	}

    /// <summary>
    /// Opens the entry through the manager, then dispatches EvnRefreshEvent carrying the entry so
    /// listeners redraw.
    /// </summary>
    void OpenEvent() {
        eventChallengeManager.OpenEvent(eventEntry);
        GameEventDispatcher.Instance.Dispatch("EvnRefreshEvent", new EvnRefreshEvent(eventEntry));
    }

    /// <summary>
    /// A locked entry only shows an explanatory popup. Otherwise the fee is recomputed from
    /// EventWasAlreadyPlayed rather than reused from UpdateView.
    /// </summary>
    public void EnterEvent() {
		if(isLockedByLevel) {
			string title = lordUILocalization.GetText("Titles", "Events", "Event");
			string message = string.Format(lordUILocalization.GetText("EventsScreen", "PopupMinLevelLocked", "BAD TEXT"), eventEntry.minUserLevel);
			LordUIMsgBoxManager.Instance.ShowPopup("MessagePopup", message, title);
		}
		else if(isLockedByMission) {
			string title = lordUILocalization.GetText("Titles", "Events", "Event");
			string message = lordUILocalization.GetText("Events", "PopupMisLocked", "BAD TEXT");
			LordUIMsgBoxManager.Instance.ShowPopup("MessagePopup", message, title);
		}
		else {
            // Stored in fields because the hard-currency path finishes later, in TierBuyConfirm.
            currentEntryFee = (eventChallengeManager.EventWasAlreadyPlayed(eventEntry.Id)) ?
                eventEntry.entryFeeN : eventEntry.entryFee1;
            currentCurrencyType =
            eventChallengeManager.EventWasAlreadyPlayed(eventEntry.Id) ? eventEntry.currencyTypeN : eventEntry.currencyType1;

            if (currentEntryFee == 0 ) {
                OpenEvent();    
			}
			else{
                // Ask currency to enter
                if (currentCurrencyType == CurrencyType.HARD_CASH)
                {
                    // Hard currency is not deducted here; the confirmation popup's Yes callback
                    // deducts it.
                    ConfirmBuyTier();
                }
                else
                {
                    // Soft currency is charged immediately without confirmation. A balance equal
                    // to the fee is enough: 100 coins against a fee of 100 leaves 0 and opens the
                    // event.
                    if (UserDataManager.Instance.UserData.softCurrency < currentEntryFee)
                    {
                        NotEnoughCurrencyScreen.ShowForSkullies(currentEntryFee);
                    }
                    else
                    {
                        AudioManager.Instance.PlaySound(SoundsNames.SND_PURCHASE);
                        // Deduction comes before OpenEvent, so the event opens only after payment.
                        UserDataManager.Instance.ChangeSoftCurrency(-currentEntryFee);
                        OpenEvent();
                    }
                }
			}
		}
	}
    /// <summary>
    /// Shows the confirmation popup with the fee on its button, coloured red when the balance is
    /// short. The popup still opens when the player can't pay; the shortage is handled after Yes.
    /// </summary>
    public void ConfirmBuyTier()
    {
        string title = LordUILocalization.Instance.GetText("Titles", "Events", "EVENTS");
        string message = LordUILocalization.Instance.GetText("Events", "ConfirmEnterTier", "Confirm enter the tier");
        // TierBuyConfirm is registered as the result callback and reads currentEntryFee when the
        // player answers.
        LordUIMsgBox lordMsgBox = LordUIMsgBoxManager.Instance.ShowPopup("ConfirmBuyItemPopup", message, title, null, TierBuyConfirm);
        ConfirmBuyItemPopup popup = lordMsgBox.GetComponent<ConfirmBuyItemPopup>();

        popup.buttonText.text = currentEntryFee.ToString();
        if (UserDataManager.Instance.UserData.hardCurrency < currentEntryFee)
        {
            popup.buttonText.color = Color.red;
        }
        else
        {
            popup.buttonText.color = Color.white;
        }
    }

    /// <summary>
    /// Only the yes button (MsgBoxResult.Yes) confirms; any other result leaves currency untouched.
    /// </summary>
    private void TierBuyConfirm(LordUIMsgBox popup, MsgBoxResult result)
    {
        if (result == MsgBoxResult.Yes)
        {
            // The balance is rechecked when the player answers, since it may have changed after
            // the popup opened. For example, a fee of 50 with 30 gems sends the player to the gems
            // shortage screen and deducts nothing.
            if (Singleton<UserDataManager>.Instance.UserData.hardCurrency < currentEntryFee)
            {
                NotEnoughCurrencyScreen.ShowForGems();
                return;
            }
            
            AudioManager.Instance.PlaySound(SoundsNames.SND_PURCHASE);

            Singleton<UserDataManager>.Instance.ChangeHardCurrency(-currentEntryFee);
            OpenEvent();
        }
    }
}
