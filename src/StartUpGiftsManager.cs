/*
 * Grants and shows start-up gifts, using per-gift-id PlayerPrefs keys so each gift is granted once
 * and shown once across sessions. SetStartupGiftInfo replaces the gift list and grants the prizes
 * of every unclaimed gift right away. ShowNextGift takes gifts from the front, skips the ones
 * already shown, and shows the message of the first unshown gift while keeping its prizes.
 * ShowNextPrize shows those prizes one at a time and moves to the next gift when they run out.
 * Both return false once nothing is left to show.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartUpGiftsManager : MonoBehaviorSingleton<StartUpGiftsManager> {
	private const string GIFT_CLAIMED_KEY_PREFIX = "ClaimedStartupGift_";
	private const string GIFT_SHOWED_KEY_PREFIX = "ShowedStartupGift_";

	private RewardsViewManager rewardsViewManager;

	private List<StartupGiftInfo> startupGifts = new List<StartupGiftInfo>();
	private List<Prize> currentPrizesList = new List<Prize>();


	public void SetStartupGiftInfo(StartupGiftInfo[] info) {
		// A null array makes this constructor throw.
		startupGifts = new List<StartupGiftInfo>(info);

		//-- Gift Credits
		RewardsDataManager rewardsDataManager = RewardsDataManager.Instance;
		for(int i = 0; i < startupGifts.Count; i++) {
			long startupGiftID = startupGifts[i].id;

			bool alreadyClaimed = PlayerPrefs.HasKey(GIFT_CLAIMED_KEY_PREFIX + startupGiftID);
			if(!alreadyClaimed) {
				List<Prize> prizeList = new List<Prize>(startupGifts[i].gifts);
				for(int j = 0; j < prizeList.Count; j++) {
					rewardsDataManager.AddReward(prizeList[j].type, prizeList[j].id, prizeList[j].amount);
				}
				PlayerPrefs.SetInt(GIFT_CLAIMED_KEY_PREFIX + startupGiftID, 1);
				// Saving immediately stops a restart from granting the same gift again.
				PlayerPrefs.Save();
			}
		}
	}
	/// <summary>
	/// This counts gifts still in the list, including ones shown in earlier sessions, so it can be
	/// true while ShowNextGift still returns false.
	/// </summary>
	public bool HasGifts() {
		return startupGifts.Count > 0;
	}
	public bool ShowNextGift() {
		if(startupGifts.Count > 0) {
			StartupGiftInfo startupGift = startupGifts[0];
			startupGifts.RemoveAt(0);
			return ShowGift(startupGift);
		}
		return false;
	}
	/// <summary>
	/// True when a gift's message is showing, this one's or a later one's.
	/// </summary>
	private bool ShowGift(StartupGiftInfo gift) {
		bool alreadyShowed = PlayerPrefs.HasKey(GIFT_SHOWED_KEY_PREFIX + gift.id);
		if(!alreadyShowed) {
			PlayerPrefs.SetInt(GIFT_SHOWED_KEY_PREFIX + gift.id, 1);
			PlayerPrefs.Save();

			//-- SHOW GIFT
			currentPrizesList = new List<Prize>(gift.gifts);
			StartupGiftMessage.Show(gift.msg);
			return true;
		} else {
			// Each call removes one gift, so this recursion ends once the list is empty.
			return ShowNextGift();
		}
	}

	public bool ShowNextPrize() {
		if(rewardsViewManager == null) {
			rewardsViewManager = RewardsViewManager.Instance;
		}
		if(currentPrizesList.Count > 0) {
			Prize prize = currentPrizesList[0];
			currentPrizesList.RemoveAt(0);
			rewardsViewManager.ShowPrizeScreen(RewardType.START_UP_GIFT, prize.type, prize.id, prize.amount, 0);
			return true;
		}
		// Once the current gift's prizes are used up, this moves on to the next gift's message.
		return ShowNextGift();
	}
}
