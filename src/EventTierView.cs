/*
 * Drives the tier view of a milestone event: a progress bar, pooled milestone markers, remaining
 * energy with a recovery countdown, and play or claim buttons. UpdateView takes the manager's
 * currently opened event, rebuilds the markers, then calls UpdateStepView, which sets the texts
 * and starts a one-second bar animation from the last shown points to the current points. Update
 * refreshes the energy display every frame and advances that animation. ClaimReward grants one
 * pending milestone reward per call. When none remain pending, it either closes a completed event
 * or moves the player on to the next tier.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class EventTierView : BasicEventItem {
	public LordUITextMeshPro txtStepPoints;
	public LordUITextMeshPro txtEnergies;
	public LordUITextMeshPro txtEnergyRecoverTime;
	public GameObject goEnergyTimer;
	public GameObject milestonePrefab;
	public GameObject milestoneContainer;
	public Image barImage;

	EventChallengeBase eventChallengeBase;
	IEventChallengeMilestones eventChallengeMilestones;
	IEventChallengeEnergy eventChallengeEnergy;
  /// <summary>
  /// Marker views indexed by milestone, matching the indices of currentOpentEventClaimedRewards.
  /// </summary>
  private EventMilestonePointView[] milestones;

	bool eventCompleted;
	PrizeItemType claimRewardType;
	string claimRewardAmount;

	/// <summary>
	/// Bar animation state: while updateBarView is set, Update lerps the fill from
	/// currentBarFillAmount to nextBarFillAmount using barFillAccumTime.
	/// </summary>
	bool updateBarView;
	float currentBarFillAmount;
	float nextBarFillAmount;
	float barFillAccumTime;

  /// <summary>
  /// Reads eventChallengeEnergy, which UpdateView assigns, so this relies on UpdateView having run
  /// first.
  /// </summary>
  void Update(){
		// Remaining recovery time is the recovery period minus the time already elapsed, clamped
		// at zero. For example, 300 minus 320 elapsed shows 0.
		float timeLeftSecs = eventChallengeEnergy.GetEnergyTimeRecover() - eventChallengeManager.GetTimeFromRecoverInSecs();
		if(timeLeftSecs < 0)
			timeLeftSecs = 0f;

		txtEnergyRecoverTime.text = SetTimeInTimeLeftText(timeLeftSecs);
		txtEnergies.text = string.Format("{0}/{1}", userDataManager.UserData.currentOpenedEventEnergies, eventChallengeEnergy.GetEnergies());
		// The timer is shown only while energies are below the maximum.
		goEnergyTimer.SetActive(userDataManager.UserData.currentOpenedEventEnergies < eventChallengeEnergy.GetEnergies());

		if(updateBarView) {
			barFillAccumTime += Time.unscaledDeltaTime;

			// Accumulated unscaled seconds serve directly as the lerp factor, so the fill reaches
			// its target after one second whatever the time scale is.
			barImage.fillAmount = Mathf.Lerp(currentBarFillAmount, nextBarFillAmount, barFillAccumTime);

			if(barFillAccumTime >= 1f) {
				updateBarView = false;
				barFillAccumTime = 0f;
				// Recording the points as shown makes the next animation start from here instead
				// of replaying from the old value.
				userDataManager.UserData.currentOpenedEventPointsLastShown = userDataManager.UserData.currentOpenedEventPoints;
			}
		}
	}

	public override void UpdateView(EventChallengeBase eventChallenge) {
		updateBarView = false;

		// These fields come from the manager's currently opened event, not from the argument,
		// which goes only to the base.
		eventChallengeBase = eventChallengeManager.currentOpenedEvent;
		eventChallengeMilestones = eventChallengeBase as IEventChallengeMilestones;
		eventChallengeEnergy = eventChallengeBase as IEventChallengeEnergy;
		// Computed first because SetTitle and UpdateStepView read it. For example, step 3 with a
		// step count of 3 marks the event completed.
		eventCompleted = userDataManager.UserData.currentOpenedEventStep >= userDataManager.UserData.currentOpenedEventStepCount;

		AddMilestones();

		base.UpdateView(eventChallenge);

		UpdateStepView();
	}

	public EventMilestoneBaseDataDefinition UpdateStep(int milestoneId) {
    return (eventChallengeBase as IEventChallengeMilestones).GetMilestones()[milestoneId];
	}

	/// <summary>
	/// Each milestone has a claim state: 1 means ready to claim and 2 means claimed, as set here
	/// and read by AddMilestones. Each call claims only the first entry holding 1.
	/// </summary>
	public override void ClaimReward() {
		// Show claim for first not claimed reward
		for(int i = 0; i < userDataManager.UserData.currentOpentEventClaimedRewards.Count; i++) {
			if(userDataManager.UserData.currentOpentEventClaimedRewards[i] == 1) {
				userDataManager.UserData.currentOpentEventClaimedRewards[i] = 2;

				milestones[i].StopScaleAnimation();
				milestones[i].ShowCheck();

				EventMilestoneBaseDataDefinition step = UpdateStep(i);
				claimRewardType = step.rewardType;
				claimRewardAmount = step.rewardAmount;
        // This is the count passed to the prize screen. A numeric reward amount such as "250"
        // gives 250, and a non-numeric one gives 1.
        int needAmount = 1; 
        if ( !int.TryParse(step.rewardAmount, out needAmount))
        {

          needAmount = 1;
        }
				RewardsDataManager.Instance.AddReward(claimRewardType, claimRewardAmount);

				// Tier completed?
				bool claimPending = false;
				// Checks whether any other milestone is still waiting at 1.
				for (int j = 0; j < userDataManager.UserData.currentOpentEventClaimedRewards.Count; j++) {
					claimPending |=  userDataManager.UserData.currentOpentEventClaimedRewards[j] == 1;
				}
				if(!claimPending) {
					// Complete event
					if(eventCompleted) {
						// When no claims are pending on a completed event, the event closes and a
						// refresh is dispatched with a null entry.
						eventChallengeManager.CloseEvent();
						gameEventDispatcher.Dispatch("EvnRefreshEvent", new EvnRefreshEvent(null));
					} 
					// Past to next tier
					else {
						// Otherwise the tier continues: the claim flag clears, the step view
						// redraws with the play button back, and the result resets to NotPlayed
						// before the refresh.
						userDataManager.UserData.currentOpenedEventRewardClaimPending = false;
						UpdateStepView();
						eventChallengeBase.GetEventResult().currentEventResult = EventResult.NotPlayed;
						gameEventDispatcher.Dispatch("EvnRefreshEvent", new EvnRefreshEvent(eventEntry));
					}
				}
				RewardsViewManager.Instance.ShowPrizeScreen(RewardType.EVENT_PRIZE, claimRewardType, claimRewardAmount, needAmount , 0);
				break;
			}
		}

		// Check all rewards claimed -> complete event
		bool allClaimed = true;
		// True only if every entry is 2, so this is false while any reward is still unclaimed.
		for(int i = 0; i < userDataManager.UserData.currentOpentEventClaimedRewards.Count; i++) {
			// An empty claim list leaves allClaimed true, so EventRewardClaimed still runs.
			allClaimed &= userDataManager.UserData.currentOpentEventClaimedRewards[i] == 2;
		}
		if(allClaimed) {
			eventChallengeManager.EventRewardClaimed();
		}
	}

	protected override void CustomAwake() {
		if(openEventButton != null)
			this.openEventButton.onClick.AddListener(this.OpenEventPopup);

		if(playNowButton != null)
			this.playNowButton.onClick.AddListener(this.PlayNow);

		if(claimRewardButton != null)
			this.claimRewardButton.onClick.AddListener(this.ClaimReward);

		if(leaveButton != null)
			this.leaveButton.onClick.AddListener(this.LeaveEvent);
	}

	protected override void CustomDestroy() {
		eventChallengeBase = null;
		eventChallengeMilestones = null;
		eventChallengeEnergy = null;

		for(int i = 0; i < milestones.Length; i++) {
			Destroy(milestones[i]);
		}
		milestones = null;
	}

	protected override void SetTitle() {
		if(eventCompleted) {
			titleText.text = LordUILocalization.Instance.GetText("EventsScreen", "TierCompletedLabel", "BAD TEXT");
		}
		else {
			int stepIndex = userDataManager.UserData.currentOpenedEventStep;
			titleText.text = LordUILocalization.Instance.GetText("Events", eventEntry.title, "BAD TEXT");
		}
	}

	protected override void SetRewards() {
	}

	void UpdateStepView() {
		if(eventCompleted) {
			txtStepPoints.text = "0";
			txtEnergies.text = string.Format("{0}/{1}", 0, 0);
			txtEnergyRecoverTime.text = "0";
		}
		else {
			int step = userDataManager.UserData.currentOpenedEventStep;
			// Points still needed for the current step: accumulated points of 500 for the step
			// minus 320 earned gives 180. The format key ends with the event type's enum name.
			int pointsMissing = (eventChallengeBase as IEventChallengeMilestones).GetMilestoneAccumPoints(step) - userDataManager.UserData.currentOpenedEventPoints;
			float timeLeftSecs = userDataManager.UserData.currentOpenedEventIsRecoveringEnergy ? eventChallengeManager.GetTimeFromRecoverInSecs() : 0;

			txtStepPoints.text = string.Format(lordUILocalization.GetText("Events", "NextMilestoneValue_" + System.Enum.GetName(typeof(FFEventType), eventEntry.eventType), "BAD TEXT"), pointsMissing.ToString());
			txtEnergies.text = string.Format("{0}/{1}", userDataManager.UserData.currentOpenedEventEnergies, eventChallengeEnergy.GetEnergies());
			txtEnergyRecoverTime.text = SetTimeInTimeLeftText(timeLeftSecs);
		}

		if(userDataManager.UserData.currentOpenedEventPoints == 0) {
			barImage.fillAmount = 0;
		}
		else {
			updateBarView = true;
			barFillAccumTime = 0;
			// The fractions reduce to points divided by complete. With complete 200, last shown 50
			// and current 120, the bar animates from 0.25 to 0.6. A last shown value of 0 divides
			// to infinity and yields 0.
			currentBarFillAmount = 1 / ((float)eventChallengeBase.GetDataBaseDefinition().complete / (float)userDataManager.UserData.currentOpenedEventPointsLastShown);
			nextBarFillAmount = 1 / ((float)eventChallengeBase.GetDataBaseDefinition().complete / (float)userDataManager.UserData.currentOpenedEventPoints);
			barImage.fillAmount = currentBarFillAmount;
		}

		// Exactly one of the play and claim buttons is visible, chosen by the pending-claim flag.
		playNowButton.gameObject.SetActive(!userDataManager.UserData.currentOpenedEventRewardClaimPending);
		claimRewardButton.gameObject.SetActive(userDataManager.UserData.currentOpenedEventRewardClaimPending);
		SetRewards();
	}
  
  // Initialize milestones view
  void AddMilestones() {
    if (milestones != null) {
      for (int i = 0; i < milestones.Length; i++) {
        if (milestones[i] != null) {
          milestones[i].GetComponent<PoolGameObject>().Return();
        }
      }
    }

    // Markers are pooled; old ones are returned to the pool before rebuilding.
    milestones = new EventMilestonePointView[eventChallengeMilestones.GetNumMilestones()];
		Pool pool = PoolManager.Instance.GetPool("Milestone");

		float containerWidth = (milestoneContainer.transform as RectTransform).sizeDelta.x;
		Vector3 refPosLeft = new Vector3(containerWidth * -0.5f, 0, 0);
		Vector3 prefPosRight = new Vector3(containerWidth * 0.5f, 0, 0);
		float subStepWidth = containerWidth / eventChallengeMilestones.GetNumMilestones();
		EventChallengeBaseDataDefinition definition = eventChallengeBase.GetDataBaseDefinition();
		int accumPoints = 0;

		for(int i = 0; i < eventChallengeMilestones.GetNumMilestones(); i++) {
			PoolGameObject milestoneObj = pool.Retrieve();
			float yPos = (milestoneObj.transform as RectTransform).sizeDelta.y * 0.4f;

			accumPoints = eventChallengeMilestones.GetMilestoneAccumPoints(i);
			// Uses the same ratio as the bar, x = -width/2 + width * accum / complete. With width
			// 600, accum 150 and complete 300, the marker sits at 0, the middle of the bar.
			float percentageConsumed = 1 / ((float)definition.complete / accumPoints);

			if(i == eventChallengeMilestones.GetNumMilestones() - 1) {
				// The last marker is not placed by its points. It goes to half the width divided
				// by 1.03, which is about 291 for a width of 600.
				refPosLeft.x = prefPosRight.x / 1.03f;
			}
			else {
				refPosLeft.x = -containerWidth * 0.5f + (containerWidth * percentageConsumed);
			}

			refPosLeft.y = yPos;

			milestoneObj.transform.SetParent(milestoneContainer.transform);
			milestoneObj.transform.localRotation = Quaternion.identity;
			milestoneObj.transform.localPosition = refPosLeft;
			milestoneObj.transform.localScale = Vector3.one;

			EventMilestonePointView point = milestoneObj.GetComponent<EventMilestonePointView>();
			EventMilestoneBaseDataDefinition step = eventChallengeMilestones.GetMilestones()[i];

			point.Initialize(step.rewardType, step.rewardAmount, i == eventChallengeMilestones.GetNumMilestones() - 1);

			// Check last step rewards claimed
			if(userDataManager.UserData.currentOpentEventClaimedRewards.Count > i) {
				if(userDataManager.UserData.currentOpentEventClaimedRewards[i] == 2) {
					point.ShowCheck();
				}
				else if(userDataManager.UserData.currentOpentEventClaimedRewards[i] == 1) {
					point.StartScaleAnimation();
				}
			}

			milestones[i] = point;
		}
	}

	string SetTimeInTimeLeftText(float timeLeftSecs) {
		return DateUtil.FormatTimeHMSCountdown((int)timeLeftSecs);
	}
}
