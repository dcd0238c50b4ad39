/*
 * Works out which start-up announcement screens to show and in what order. Initialize queues three
 * checks (daily reward, starter pack, start-up gift), each mapped to its check method.
 * CheckAndAddRewards drains that queue, and each check adds its announcement type to a second
 * queue when its condition holds, then saves user data. GetNextRewardScreen pops those
 * announcements in the same order. Since the checks are dequeued, a later CheckAndAddRewards call
 * runs none of them.
 */
using System.Collections.Generic;

public class StartRewardsChecker : Singleton<StartRewardsChecker> {
	private UserData userData;
	private UserDataManager userDataManager;
	private int starterPackGems;

	private Queue<RewardType> rewardsToCheck = new Queue<RewardType>();
	private Dictionary<RewardType, System.Action> rewardCheckMethodDict = new Dictionary<RewardType, System.Action>();

	private Queue<StartAnouncementsTypes> rewardsToShow = new Queue<StartAnouncementsTypes>();

	public int StarterPackGems => starterPackGems;

	protected override void Initialize() {
		userDataManager = UserDataManager.Instance;
		userData = userDataManager.UserData;

		rewardsToCheck.Enqueue(RewardType.DAILY_REWARD);
		rewardCheckMethodDict[RewardType.DAILY_REWARD] = CheckDailyRewards;

		rewardsToCheck.Enqueue(RewardType.STARTER_PACK_REWARD);
		rewardCheckMethodDict[RewardType.STARTER_PACK_REWARD] = CheckStarterPackReward;

		rewardsToCheck.Enqueue(RewardType.START_UP_GIFT);
		rewardCheckMethodDict[RewardType.START_UP_GIFT] = CheckStartUpGifts;
	}
	private void CheckDailyRewards() {
		if(userData.userSessionData.mustShowDailyRewards) {
			rewardsToShow.Enqueue(StartAnouncementsTypes.DAILY_REWARD);
		}
	}
	private void CheckStarterPackReward() {
		// The count is kept so StarterPackGems can supply it to the screen; zero or less adds no
		// announcement.
		starterPackGems = userDataManager.CheckAcquiredDailyGifts();
		if(starterPackGems > 0) {
			rewardsToShow.Enqueue(StartAnouncementsTypes.STARTER_PACK_REWARD);
		}
	}
	private void CheckStartUpGifts() {
		// This is only true if SetStartupGiftInfo has already filled the gift list.
		if(StartUpGiftsManager.Instance.HasGifts()) {
			rewardsToShow.Enqueue(StartAnouncementsTypes.START_UP_GIFT);
		}
	}

	public void CheckAndAddRewards() {
		while(rewardsToCheck.Count > 0) {
			// Every queued type has a method registered in Initialize, so this lookup finds one.
			rewardCheckMethodDict[rewardsToCheck.Dequeue()].Invoke();
		}
		// Saving runs even when no check was left to run.
		userDataManager.Save(false);
	}
	public StartAnouncementsTypes GetNextRewardScreen() {
		if(rewardsToShow.Count > 0) {
			return rewardsToShow.Dequeue();
		}
		// NONE tells the caller that no more announcement screens are queued.
		return StartAnouncementsTypes.NONE;
	}
}
