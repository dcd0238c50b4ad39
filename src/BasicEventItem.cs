/*
 * Drives one event-challenge entry in the UI. Awake caches the singleton managers and the optional
 * LordUILayout, then calls CustomAwake for subclasses. UpdateView stores the entry and runs the
 * title, icon and reward hooks, and UpdateTime then refreshes the countdown. The button actions
 * hand off to EventChallengeManager and dispatch "EvnRefreshEvent" so listeners rebuild the event
 * list. ClaimReward registers a prize-screen-close listener, and OnPrizeScreenClose removes it
 * again. eventEntry must be set by UpdateView before UpdateTime, ClaimReward or SetIcon read it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BasicEventItem : MonoBehaviour
{
	private const string START = "Start";
    private const string PROGRESS = "Progress";
    private const string CLAIM = "Claim";

    public LordUITextMeshPro titleText;
    public LordUITextMeshPro subtitleText;
    public LordUITextMeshPro timeText;
    public LordUITextMeshPro entryFeeValue;
    public LordUITextMeshPro levelReq;
    public Image icon;
    public Button openEventButton;
    public Button playNowButton;
    public Button claimRewardButton;
	public Button leaveButton;

	protected EventsEntry eventEntry;
	private Sprite bkgSprite;
	private Sprite buttonSprite;
	private LordUILayout lordUILayout;

	protected LordUILocalization lordUILocalization;
	protected EventChallengeManager eventChallengeManager;
	protected UserDataManager userDataManager;
	protected LordUIMsgBoxManager lordUIMsgBoxManager;
	protected GameEventDispatcher gameEventDispatcher;

	void Awake()
	{
		// The managers are cached once here so the button handlers and UpdateTime do not look up
		// singletons each call.
		lordUILocalization = LordUILocalization.Instance;
		eventChallengeManager = MonoBehaviorSingleton<EventChallengeManager>.Instance;
		userDataManager = Singleton<UserDataManager>.Instance;
		lordUIMsgBoxManager = LordUIMsgBoxManager.Instance;
		gameEventDispatcher = GameEventDispatcher.Instance;
		lordUILayout = GetComponent<LordUILayout>();
		CustomAwake();
	}

	void OnDestroy()
	{
		// References are dropped before CustomDestroy runs, so subclass cleanup cannot rely on
		// these fields.
		eventEntry = null;
		lordUILayout = null;
		lordUILocalization = null;
		eventChallengeManager = null;
		userDataManager = null;
		lordUIMsgBoxManager = null;
		gameEventDispatcher = null;	
		CustomDestroy();
	}

	public void OpenEventPopup()
	{
		string popupTitle;
		string popupSubtitle;
		// The manager fills this item's title and subtitle, but the popup is shown for the
		// manager's currentOpenedEvent, not for eventEntry.
		eventChallengeManager.GetEventChallengeTexts(eventEntry, out popupTitle, out popupSubtitle);
		titleText.text = popupTitle;
		subtitleText.text = popupSubtitle;
		BasicEventItemPopup b = lordUIMsgBoxManager.ShowPopup("BasicEventItemPopup") as BasicEventItemPopup;
		if(b != null)
			b.ShowEventEntry(eventChallengeManager.currentOpenedEvent);
	}

	public void LeaveEvent()
	{
		eventChallengeManager.CloseEvent();
		gameEventDispatcher.Dispatch("EvnRefreshEvent", new EvnRefreshEvent(null));
	}

	public void PlayNow()
	{
		eventChallengeManager.PlayEvent();
	}

	public virtual void ClaimReward()
	{
		eventChallengeManager.EventRewardClaimed();
		eventChallengeManager.CloseEvent();
		// One listener is added per claim and is removed in OnPrizeScreenClose, so each claim is
		// paired with one prize-screen close.
		gameEventDispatcher.AddListener("EvnPrizeScreenClose", OnPrizeScreenClose, "BasicEventItem");
		// An empty amount shows as 1, and "250" shows as 250. The same raw string, not
		// prizeAmount, is passed to AddReward below.
		int prizeAmount = !string.IsNullOrEmpty(eventEntry.rewardAmountOrId1) ? Convert.ToInt32(eventEntry.rewardAmountOrId1) : 1;
		PrizeScreen.Show(RewardType.EVENT_PRIZE, eventEntry.rewardType1, eventEntry.rewardType1.ToString(), prizeAmount);
		Singleton<RewardsDataManager>.Instance.AddReward(eventEntry.rewardType1, eventEntry.rewardAmountOrId1);
	}

	public virtual void UpdateView(EventChallengeBase eventChallenge)
    {
		// The hooks run in a fixed order (title, icon, rewards), each reading the entry stored
		// here.
		eventEntry = eventChallenge.entry;
        SetTitle();
        SetIcon();
		SetRewards();
	}

	public void UpdateTime(DateTime now)
	{
		if(timeText != null)
		{
			if(eventChallengeManager.IsEventStarted(eventEntry))
			{
				DateTime endsIn = eventEntry.startDateTime.AddSeconds(eventEntry.durationInSecs);
				// Seconds between the end time and now, made non-negative and truncated to whole
				// seconds. For example, an end at 18:00:00 with now at 17:58:30 gives s = 90.
				int s = (int)Mathf.Abs((float)((endsIn - now)).TotalSeconds);
				if(s > 0)
					timeText.SetTags(string.Format(lordUILocalization.GetText("Events", "EndsIn", "ENDS IN {0}"), DateUtil.FormatTimeHMSCountdown(s)));
				else
					timeText.SetTags(string.Empty);
			}
			else
			{
				// Seconds between now and the start time. For example, a start at 10:00:00 with
				// now at 09:58:00 gives 120, which is then formatted as a countdown.
				int s = (int)Mathf.Abs((float)(now - eventEntry.startDateTime).TotalSeconds);
				timeText.SetTags(string.Format(lordUILocalization.GetText("Events", "StartsIn", "STARTS IN {0}"), 
				                                   DateUtil.FormatTimeHMSCountdown(s)));
			}
		}
	}

	public virtual void ShowStart()
	{
		// Each state is a named layout on the same GameObject. Without a LordUILayout component
		// these three methods do nothing.
		if(lordUILayout != null)
			lordUILayout.LoadFromLayout(START);
	}

	public virtual void ShowProgress()
	{
		if(lordUILayout != null)
			lordUILayout.LoadFromLayout(PROGRESS);
	}

	public virtual void ShowClaim()
	{
		if(lordUILayout != null)
			lordUILayout.LoadFromLayout(CLAIM);
	}

	protected virtual void SetTitle()
	{

	}

	protected virtual void SetRewards()
	{
	}

	protected virtual void CustomAwake()
    {
    }

	protected virtual void CustomDestroy()
	{
	}
	/// <summary>
	/// The listener removes itself, so the refresh fires once for each claim.
	/// </summary>
	protected virtual void OnPrizeScreenClose(object sender, GameEvent e)
	{
		gameEventDispatcher.Dispatch("EvnRefreshEvent", new EvnRefreshEvent(null));
		gameEventDispatcher.RemoveListener("EvnPrizeScreenClose", OnPrizeScreenClose, "BasicEventItem");
	}

	private void SetIcon()
	{
		if(icon != null)
		{
			if(!string.IsNullOrEmpty(eventEntry.iconName))
			{
				Sprite tmpSprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(eventEntry.iconName);
				if(tmpSprite != null)
				{
					icon.sprite = tmpSprite;
					// The icon is sized to the sprite's pixel rect and then scaled by half. A
					// 128x128 sprite gets a 128x128 sizeDelta but displays at 64x64.
					icon.rectTransform.sizeDelta = new Vector2(tmpSprite.rect.width, tmpSprite.rect.height);
					icon.rectTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}
				else
				{
					// The icon is hidden both when the factory has no sprite and when the entry
					// has no icon name.
					icon.gameObject.SetActive(false);
				}
			}
			else
			{
				icon.gameObject.SetActive(false);
			}
		}
	}

	private void OnConfirmLeaveEvent(LordUIMsgBox popup, MsgBoxResult result)
	{
		// Only Yes closes the event and triggers a refresh. Any other result leaves the event
		// open.
		if(result == MsgBoxResult.Yes)
		{
			eventChallengeManager.CloseEvent();
			gameEventDispatcher.Dispatch("EvnRefreshEvent", new EvnRefreshEvent(null));
		}
	}
}
