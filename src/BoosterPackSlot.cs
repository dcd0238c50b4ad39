/*
 * Drives one booster pack slot in the menu through the states EMPTY, OCCUPIED, ACTIVE and
 * READY_TO_OPEN. Awake starts every slot empty, and SetPack then loads the pack's icon and unlock
 * time and picks a state from UserData. While the slot is ACTIVE, Update recomputes the countdown
 * and the gem price to open early every 30 frames. When the countdown reaches zero, the slot moves
 * itself to READY_TO_OPEN. Each state loads the slot layout of the same name, and the open button
 * either shows the details screen or dispatches an open event. While the details screen is active,
 * the price and countdown are pushed into it as well.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoosterPackSlot : MonoBehaviour
{
	public Image packImage;
	public LordUILayout slotLayout;

	public LordUIButton openButton;
	public LordUITextMeshPro priceText;
	public LordUITextMeshPro timeText;
	public LordUITextMeshPro lockTimeText;
	public UIMoveOnSin signSinMovement;

	public LordUITransitionPro transition;

	/// <summary>
	/// Frames between countdown refreshes in Update; SetPack also reuses it as a 30-second unlock
	/// time under the booster pack time cheat.
	/// </summary>
	private const int UPDATE_FRAMES = 30;

	private BoosterPackType boosterPackType;
	public BoosterPackType BoosterPackType
	{
		get
		{
			return boosterPackType;
		}
	}

	private int price;

	private int slotListIndex;

	private BoosterPackSlotState currentEstate;

	private UserData userData;

	private TimeSpan unlockTime;

	private TimeSpan remainingTime;

	private DateTime startTime;

	/// <summary>
	/// Frame number of the last refresh; Update compares the current frame against it to throttle
	/// the work.
	/// </summary>
	private int prevFrameCount;

	/// <summary>
	/// Cached gem cost per 86400 seconds (one day) of remaining wait; 0 means it has not yet been
	/// read from the game constants.
	/// </summary>
	private int openBoosterPackCostInGems;

	private DateTimeManager dateTimeManager;

	#region MonoBehaviour

	void Awake()
	{
		if (userData == null)
		{
			userData = UserDataManager.Instance.UserData;
		}
		dateTimeManager = DateTimeManager.Instance;

		signSinMovement.enabled = false;
		openButton.onClick.AddListener(OnOpenButtonClick);
		SetSlotEmpty();
	}
	#endregion

	public void SetPack(BoosterPackType boosterPackType, int index)
	{
		this.boosterPackType = boosterPackType;
		this.slotListIndex = index;

		packImage.sprite = IconFactory.Instance.GetIcon(String.Format("{0}Pack", boosterPackType.ToString()));

		UpdateOpenCost();

		// The master list gives the unlock time in whole hours, e.g. 3 becomes a 3:00:00 span.
		unlockTime = new TimeSpan(MasterList<BoosterPacksMasterList,BoosterPacksEntry>.Instance.GetUnlockTimeByType(boosterPackType), 0, 0);
		if (Cheats.IsCheatsOn() && CheatsMainMenuScreen.cheatBoosterPackTime)
		{
			unlockTime = new TimeSpan(0, 0, UPDATE_FRAMES);
		}

		prevFrameCount = Time.frameCount;

		if (userData == null)
		{
			userData = UserDataManager.Instance.UserData;
		}

		// Ready is checked before active, so a slot whose timer has finished shows as ready even
		// if it is still the recorded active index.
		if (userData.IsSlotReadyToOpen(slotListIndex))
		{
			ChangeState(BoosterPackSlotState.READY_TO_OPEN);
		} else if (userData.slotActive == slotListIndex)
		{
			ChangeState(BoosterPackSlotState.ACTIVE);
		} else
		{
			ChangeState(BoosterPackSlotState.OCCUPIED);
		}
	}

	private void OnOpenButtonClick()
	{
		switch (currentEstate)
		{
			case BoosterPackSlotState.EMPTY:
				break;

			case BoosterPackSlotState.OCCUPIED:
			case BoosterPackSlotState.ACTIVE:
				BoosterPackDetailsScreen screen = BoosterPackDetailsScreen.ShowWithTimedLayout(boosterPackType, slotListIndex);
				// An active slot also passes its live countdown to the details screen, and
				// UpdateOpenCost pushes the current price into it.
				if (currentEstate == BoosterPackSlotState.ACTIVE)
				{
					screen.UpdateRemainingTime((int)remainingTime.TotalSeconds);
					UpdateOpenCost();
				}
				break;

			case BoosterPackSlotState.READY_TO_OPEN:
				// The slot only reports its index here; opening the pack is left to whoever
				// handles this event.
				GameEventDispatcher.Instance.Dispatch(this, new EvnBoosterPackSlotOpen(slotListIndex));
				break;
		}
	}

	public void SetSlotEmpty()
	{
		ChangeState(BoosterPackSlotState.EMPTY);
	}

	public void ChangeState(BoosterPackSlotState newState)
	{
		currentEstate = newState;
		// The layout is loaded by the state's name before the state-specific texts are set.
		UpdateLayout();

		switch (currentEstate)
		{
			case BoosterPackSlotState.EMPTY:
				break;
			
			case BoosterPackSlotState.OCCUPIED:
				lockTimeText.SetTags(new object[] { StringUtil.IntToHMS((long)unlockTime.TotalSeconds) });
				break;
			
			case BoosterPackSlotState.ACTIVE:
				// slotActiveStartTime is stored as DateTime ticks.
				startTime = new DateTime(userData.slotActiveStartTime);
				UpdateOpenCost();
				UpdateRemainingTime();
				break;
			
			case BoosterPackSlotState.READY_TO_OPEN:
				// Records the slot as ready in UserData, so a later SetPack chooses READY_TO_OPEN
				// for it.
				userData.AddSlotReadyToOpen(slotListIndex);
				break;
		}
	}

	private void UpdateLayout()
	{
		slotLayout.LoadFromLayout(currentEstate.ToString());
	}

	void Update()
	{
		if (currentEstate != BoosterPackSlotState.ACTIVE)
		{
			return;
		}

		// E.g. with the last refresh at frame 100, the work runs again at frame 130 or later.
		if (Time.frameCount - prevFrameCount >= UPDATE_FRAMES)
		{
			prevFrameCount = Time.frameCount;
			// The frame counter is already reset, so a sync in progress delays the refresh by
			// another 30 frames instead of retrying on the next frame.
			if (dateTimeManager.SyncingTime)
			{
				return;
			}
			UpdateOpenCost();
			UpdateRemainingTime();
		}
	}

	private void UpdateRemainingTime()
	{
		// Remaining time is the unlock span minus the time since start, e.g. a 3h unlock started
		// 1h ago leaves 2h.
		remainingTime = unlockTime - (dateTimeManager.GetLocalDateTime() - startTime);
		var remainingSec = remainingTime.TotalSeconds;
		if (remainingSec <= 0)
		{
			// Once the state is READY_TO_OPEN, Update stops refreshing this slot.
			userData.ResetBoosterPackSlotActive();
			ChangeState(BoosterPackSlotState.READY_TO_OPEN);
			if (LordUIManager.Instance.IsActive("BoosterPackDetailsScreen"))
			{
				var screen = LordUIManager.Instance.GetActiveGUI("BoosterPackDetailsScreen").GetComponent<BoosterPackDetailsScreen>();
				screen.OnWaitFinished();
			}
		} else
		{
			string textTime = DateUtil.FormatTimeHMSCountdown((int)remainingSec);
			timeText.SetTags(new object[] { textTime });

			if (LordUIManager.Instance.IsActive("BoosterPackDetailsScreen"))
			{
				var screen = LordUIManager.Instance.GetActiveGUI("BoosterPackDetailsScreen").GetComponent<BoosterPackDetailsScreen>();
				screen.UpdateRemainingTime((int)remainingSec);
			}
		}
	}

	private void UpdateOpenCost()
	{
		if (userData == null)
		{
			userData = UserDataManager.Instance.UserData;
		}
		if (dateTimeManager == null)
		{
			dateTimeManager = DateTimeManager.Instance;
		}

		int totalSeconds = MasterList<BoosterPacksMasterList,BoosterPacksEntry>.Instance.GetUnlockTimeByType(boosterPackType) * 3600;
		// Ticks are 100 ns each, so dividing by 10,000,000 gives whole seconds since the active
		// slot started.
		long passedTime = (dateTimeManager.GetLocalDateTime().Ticks - userData.slotActiveStartTime) / 10000000L;

		float secondsLeft = Mathf.Clamp(totalSeconds - passedTime, 0, float.MaxValue);
		if (openBoosterPackCostInGems == 0)
		{
			openBoosterPackCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList,GameConstantsEntry>.Instance.GetEntryById("OpenBoosterPackCostInGems").Value);
		}

		// The price scales linearly with the remaining seconds and is never below 1. E.g. with
		// 10800 seconds total and 3600 passed, 7200 are left; at a cost of 48 gems per day, 7200 ×
		// 48 / 86400 = 4.
		price = (int)Mathf.Clamp((secondsLeft * (float)openBoosterPackCostInGems) / 86400f, 1, float.MaxValue);
		priceText.SetTags(new object[] { price });

		if (LordUIManager.Instance.IsActive("BoosterPackDetailsScreen"))
		{
			var screen = LordUIManager.Instance.GetActiveGUI("BoosterPackDetailsScreen").GetComponent<BoosterPackDetailsScreen>();
			screen.UpdatePrice(price);
		}
	}

	public void PlayTransition()
	{
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
		}

		// Resetting first makes the intro replay from its start even if a transition was already
		// running.
		transition.Reset();

		transition.StartIntroTransition();
	}

	public void Hide()
	{
		transition.StopTransition();
		transition.Reset();
		// Leaves the slot posed at the intro's first frame, ready for the next PlayTransition.
		transition.SetIntroInitialFrame();
		gameObject.SetActive(false);
	}
}
