/*
 * Shows a penalty-shootout event card, with one ball widget per shot. The start and claim states
 * show every ball as a goal. The progress state reads the stored shot results, marks each ball as
 * a goal or a miss, and hides any surplus balls. The title, the subtitle and the two reward
 * widgets come from the event entry and its penalty definition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class EventPenaltyView : BasicEventItem {
	public GameObject rewardsContainer;
	public EventReward reward1;
	public EventReward reward2;

	public EventBallUI[] eventBallUI;

	private EventChallengePenalty eventChallengePenalty;

	public override void UpdateView(EventChallengeBase eventChallenge) {
		// The cast throws InvalidCastException for any other challenge type. The field is set
		// before the base call so that it is ready for any override the base call reaches.
		this.eventChallengePenalty = (EventChallengePenalty)eventChallenge;

		base.UpdateView(eventChallenge);
	}

	public override void ShowStart() {
		base.ShowStart();

		foreach(EventBallUI ball in eventBallUI) {
			ball.ballImage.enabled = true;
			ball.checkedImage.enabled = true;
			ball.missImage.enabled = false;
		}
	}

	public override void ShowProgress() {
		base.ShowProgress();

		EventChallengePenaltyResult result = eventChallengePenalty.GetEventResult<EventChallengePenaltyResult>();

		// Requires no more shot results than balls, since each result index addresses a ball
		// directly. A result other than Goal or Miss shows the bare ball with neither mark.
		for(int i = 0; i < result.penaltiesShootResult.Count; i++) {
			eventBallUI[i].ballImage.enabled = true;
			eventBallUI[i].checkedImage.enabled = result.penaltiesShootResult[i] == PenaltyShootResult.Goal;
			eventBallUI[i].missImage.enabled = result.penaltiesShootResult[i] == PenaltyShootResult.Miss;
		}

		// EventBallUI can be more than result penaltiesShootResult. Need it disappear
		for(int i = result.penaltiesShootResult.Count; i < eventBallUI.Length; i++) {
			eventBallUI[i].ballImage.enabled = false;
			eventBallUI[i].checkedImage.enabled = false;
			eventBallUI[i].missImage.enabled = false;
		}
	}

	public override void ShowClaim() {
		base.ShowClaim();

		foreach(EventBallUI ball in eventBallUI) {
			ball.ballImage.enabled = true;
			ball.checkedImage.enabled = true;
			ball.missImage.enabled = false;
		}
	}

	/// <summary>
	/// Runs after the base Awake wiring; balls are gathered from children, including inactive ones.
	/// </summary>
	protected override void CustomAwake() {
		if(openEventButton != null)
			this.openEventButton.onClick.AddListener(this.OpenEventPopup);

		if(playNowButton != null)
			this.playNowButton.onClick.AddListener(this.PlayNow);

		if(claimRewardButton != null)
			this.claimRewardButton.onClick.AddListener(this.ClaimReward);

		if(leaveButton != null)
			this.leaveButton.onClick.AddListener(this.LeaveEvent);

		// This replaces whatever array was assigned in the inspector.
		eventBallUI = gameObject.GetComponentsInChildren<EventBallUI>(true);
	}

	protected override void CustomDestroy() {
		eventChallengePenalty = null;
	}

	protected override void SetTitle() {
		EventChallengePenaltyDataDefinition penaltyDataDefinition = eventChallengePenalty.GetDataDefinition<EventChallengePenaltyDataDefinition>();
		string playerName = PlayerPropertiesMasterList.Instance.GetEntryById(penaltyDataDefinition.playerId).playerName;
		string goalKeepername = PlayerPropertiesMasterList.Instance.GetEntryById(penaltyDataDefinition.goalkeeperId).playerName;

		if(titleText != null)
			titleText.text = LordUILocalization.Instance.GetText("Events", eventEntry.title, "BAD TEXT");

		if(subtitleText != null)
			subtitleText.text = string.Format(LordUILocalization.Instance.GetText("Events", eventEntry.subTitle, "BAD TEXT"), penaltyDataDefinition.complete);
	}

	protected override void SetRewards() {
		// The amount-or-id string is passed as both the second and the third argument.
		reward1.SetReward(eventEntry.rewardType1, eventEntry.rewardAmountOrId1, eventEntry.rewardAmountOrId1);
		reward2.SetReward(eventEntry.rewardType2, eventEntry.rewardAmountOrId2, eventEntry.rewardAmountOrId2);
	}
}
