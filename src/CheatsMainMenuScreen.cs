/*
 * Debug menu over the main menu that gives each cheat a button, acting on the saved user data,
 * booster pack slots, challenges, events and time flags. Start connects all listeners and maps
 * each child button under buttonsParent to a stadium name. It also looks up the active
 * MainMenuScreen, which stadium loads and slot refreshes depend on later. The two static flags are
 * toggled here and read by other classes; BoosterPackSlot reads the booster pack one for its
 * unlock time. Actions that open another screen or change the user level close this menu
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class CheatsMainMenuScreen : MonoBehaviour 
{	
	/// <summary>
	/// Name under which LordUIManager activates and deactivates this menu.
	/// </summary>
	public static string GUIName = "CHEATS_MainMenu";

	public GameObject timeCheatsGO;
	
	/// <summary>
	/// When set, BoosterPackSlot.SetPack replaces the pack unlock time with 30 seconds.
	/// </summary>
	public static bool cheatBoosterPackTime = false;
	public static bool cheatXpBoostTime = false;

	public Transform buttonsParent;

	public Button resetAllPlayersButton;
	public Button removeAllReservePlayersButton;
	public Button resetXpBoostButton;
	public Button toogleXpBoostTimeButton;
	public Button addAllCardsButton;
	public Button removeAllCardsButton;

	public Button addRandomBoosterPackButton;
	public Button clearBoosterPackSlotsButton;
	public Button boosterPackTimeButton;

	public Button resetCashButton;
	public Button removePacksButton;

	public Button dailyRewardsButton;
	public Button showDailyRewardsPopupButton;

	public Button completeMissionsButton;
	public Button completeChallengeButton;
	public Button resetChallengeButton;
	public Button resetTutorialsButton;
	public Button levelUpUserButton;
	public Button resetUserLevel;
	public Button resetUser;

	public Button resetEvents;

	public Button timeCheatsButton;

	public Button unlockNextSettingButton;
	public Button completeEventMilestoneButton;
	public Button addEventTicketButton;
	public Button addAllPlayersButton;

	public Button closeButton;

	private MainMenuScreen mainMenuScreen;

	private string stadium = "Stadium1";
	/// <summary>
	/// Maps each stadium button's instance ID to the scene name passed to ReloadStadium.
	/// </summary>
	private Dictionary<int, string> stadiumsDict = new Dictionary<int, string>();

	/// <summary>
	/// Pack types that the random pack cheat picks from with equal odds.
	/// </summary>
	private BoosterPackType[] boosterPacks = new BoosterPackType[] { BoosterPackType.Common, BoosterPackType.Silver, BoosterPackType.Gold };

	private void Start()
	{
		timeCheatsGO.SetActive(false);
		
		// Stadium names are numbered from 1 in child order, so the first child loads Stadium1, the
		// second Stadium2 and so on.
		int numStadiums = buttonsParent.childCount;
		for (int i = 0; i < numStadiums; i++)
		{
			Button stadiumButton = buttonsParent.GetChild(i).GetComponent<Button>();
			// stadiumButton is declared inside the loop, so each lambda captures its own button
			// rather than the last one.
			stadiumButton.onClick.AddListener(() => LoadStadium(stadiumButton.GetInstanceID()));

			stadiumsDict.Add(stadiumButton.GetInstanceID(), "Stadium" + (i + 1));
		}

		resetAllPlayersButton.onClick.AddListener(UserDataManager.Instance.UserData.ResetAllPlayersData);
		removeAllReservePlayersButton.onClick.AddListener(UserDataManager.Instance.UserData.RemoveAllReservePlayers);

		addRandomBoosterPackButton.onClick.AddListener(AddRandomBoosterPack);
		clearBoosterPackSlotsButton.onClick.AddListener(ClearBoosterPacksSlots);
		boosterPackTimeButton.onClick.AddListener(ToggleBoosterPackTime);

		addAllCardsButton.onClick.AddListener(AddAllCars);
		removeAllCardsButton.onClick.AddListener(RemoveAllCards);

		resetCashButton.onClick.AddListener(ResetCash);
		removePacksButton.onClick.AddListener(RemovePacks);

		closeButton.onClick.AddListener(OnCloseButton);

		dailyRewardsButton.onClick.AddListener(ShowDailyRewards);
		showDailyRewardsPopupButton.onClick.AddListener(ShowRandomRewardPopup);

		levelUpUserButton.onClick.AddListener(OnLevelUpUser);
		resetUserLevel.onClick.AddListener(OnResetUserLevel);
		
		resetXpBoostButton.onClick.AddListener(ResetXPBoost);
		toogleXpBoostTimeButton.onClick.AddListener(ToggleXpBoostTime);

		resetTutorialsButton.onClick.AddListener(ResetTutorials);
		completeMissionsButton.onClick.AddListener(CompleteMissions);
		completeChallengeButton.onClick.AddListener(CompleteChallenges);
		resetChallengeButton.onClick.AddListener(ResetChallenges);
		resetUser.onClick.AddListener(ResetUser);

		timeCheatsButton.onClick.AddListener(OpenTimeCheats);

		resetEvents.onClick.AddListener (ResetEvents);
		unlockNextSettingButton.onClick.AddListener (UnlockNextSetting);
		completeEventMilestoneButton.onClick.AddListener (CompleteEventMilestone);
		addEventTicketButton.onClick.AddListener (AddEventTicket);

		addAllPlayersButton.onClick.AddListener (AddAllPlayers);

		// This lookup runs only once, at the end of Start, and the main menu must be active when
		// this menu starts.
		mainMenuScreen = LordUIManager.Instance.GetActiveGUI(MainMenuScreen.GUIName).GetComponent<MainMenuScreen>();
	}

	private void OnCloseButton()
	{
		LordUIManager.Instance.DeactivateGUI(CheatsMainMenuScreen.GUIName);
	}

	private void LoadStadium(int stadiumId)
	{
		// stadium keeps the last chosen name; the default Stadium1 is only ever replaced here.
		stadium = stadiumsDict[stadiumId];

		LordUIManager.Instance.DeactivateGUI(CheatsMainMenuScreen.GUIName);
		mainMenuScreen.ActivateLoadingScreen(GameLogic.LOADING_STADIUM_SCREEN);
		SceneLoader.Instance.ReloadStadium(stadium);
	}

	private void AddRandomBoosterPack()
	{
		// A pack is added only while the list is below MAX_BOOSTER_PACK_SLOTS, but the slots are
		// refreshed either way.
		if (UserDataManager.Instance.UserData.boosterPackSlots.Count < UserData.MAX_BOOSTER_PACK_SLOTS)
		{
			// The int overload of Range excludes the upper bound, so the index is 0, 1 or 2.
			int randomIdx = UnityEngine.Random.Range(0, boosterPacks.Length);
			Debug.LogFormat("AddRandomBoosterPack. idx: {0}", randomIdx);
			UserDataManager.Instance.UserData.boosterPackSlots.Add(boosterPacks[randomIdx]);
		}
		mainMenuScreen.RefreshSlots();
	}

	private void ClearBoosterPacksSlots()
	{
		UserDataManager.Instance.UserData.ResetAllBoosterPackSlots();
		mainMenuScreen.RefreshSlots();
	}

	private void ToggleBoosterPackTime()
	{
		cheatBoosterPackTime = !cheatBoosterPackTime;
	}

	private void AddAllCars()
	{
		UserDataManager.Instance.UserData.AddAllCards();
	}

	private void RemoveAllCards()
	{
		UserDataManager.Instance.UserData.RemoveAllCards();
	}

	private void ResetCash()
	{
		UserDataManager.Instance.ResetCash();
	}

	private void RemovePacks()
	{
		UserDataManager.Instance.UserData.RemoveAllPacksAdquired();
	}

	private void ShowDailyRewards () {
		UserData userData = UserDataManager.Instance.UserData;
		// Forces a daily reward to be available and clears the pending-show flag, then opens the
		// DailyRewards screen directly.
		userData.userSessionData.ForceDailyReward();
		userData.userSessionData.mustShowDailyRewards = false;

		LordUIManager.Instance.ActivateGUI("DailyRewards", null);
		OnCloseButton();
	}

	private void ShowRandomRewardPopup () {
		List<DailyRewardsEntry> rewards = UserDataManager.Instance.UserData.userSessionData.rewards;
		// Picks one of the session's daily rewards at random to preview its popup.
		DailyRewardsEntry rewardEntry = rewards[UnityEngine.Random.Range(0, rewards.Count)];

		// show popup
		switch (rewardEntry.rewardType) {
			// A player reward shows the player popup only when its prize ID exists in the player
			// master list.
			case PrizeItemType.PLAYER:
				PlayerPropertiesEntry p = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(rewardEntry.prizeId);
				if (p != null) {
					PlayerRewardPopup.Show(new PlayerDataProps(p.Id, p.appearanceId), RewardType.GENERIC);
				}
				break;

			// Every booster pack prize type opens the general booster pack screen.
			case PrizeItemType.BOOSTER_PACK_COMMON:
			case PrizeItemType.BOOSTER_PACK_FREE:
			case PrizeItemType.BOOSTER_PACK_BRONZE:
			case PrizeItemType.BOOSTER_PACK_SILVER:
			case PrizeItemType.BOOSTER_PACK_GOLD:
			case PrizeItemType.BOOSTER_PACK_PLATINUM:
			case PrizeItemType.BOOSTER_PACK_INITIAL:
				LordUIManager.Instance.ActivateGUI(BoosterPackScreen.GUIName, null);
				break;

			default:
				// rewardIndex is shifted by one, so the first reward is passed as 1.
				PrizeScreen.Show(RewardType.GENERIC, rewardEntry.rewardType, rewardEntry.prizeId, rewardEntry.amount, rewardEntry.rewardIndex + 1);
				break;
		}

		OnCloseButton();
	}

	private void OnLevelUpUser()
	{
		UserDataManager.Instance.UserData.AddXpToLevelUp();
		OnCloseButton();
	}

	private void OnResetUserLevel()
	{
		UserDataManager.Instance.UserData.ResetLevel();
		// The top bar is refreshed directly so the reset level shows at once.
		LordUIManager.Instance.GetActiveGUI(TopBarScreen.GUIName).GetComponent<TopBarScreen>().ResetLevelInfo();
		OnCloseButton();
	}

	private void ResetXPBoost()
	{
		UserDataManager.Instance.ResetXPBoost();
	}

	private void ToggleXpBoostTime()
	{
		cheatXpBoostTime = !cheatXpBoostTime;
	}

	private void ResetTutorials()
	{
		UserDataManager.Instance.UserData.gameplayTutorialDone = false;
		UserDataManager.Instance.UserData.uiTutorialDone = false;
		// Clears both tutorial flags and saves, passing false.
		UserDataManager.Instance.Save(false);
	}

	private void CompleteMissions()
	{
		foreach (ChallengeMissionUserData data in UserDataManager.Instance.UserData.missionsData)
		{
			// Setting progress equal to the completion target marks each mission done.
			data.missionProgress = data.missionComplete;
		}
	}

	private void CompleteChallenges()
	{
		foreach (ChallengeMissionUserData data in UserDataManager.Instance.UserData.challengesData)
		{
			data.missionProgress = data.missionComplete;
		}
	}

	private void ResetChallenges()
	{
		// The list is emptied first, so the challenge manager writes a fresh set from the catalog.
		UserDataManager.Instance.UserData.challengesData = new List<ChallengeMissionUserData>();
		ChallengeManager.Instance.GetNewChallengesFromCatalogAndWriteThemToUserData();
	}

	private void ResetUser()
	{
		UserDataManager.Instance.ResetUser();
		// The application quits right after the user reset.
		Application.Quit();
	}

	private void OpenTimeCheats()
	{
		timeCheatsGO.SetActive(true);
	}

	private void ResetEvents()
	{
		UserDataManager.Instance.UserData.currentOpenedEvent = null;
		UserDataManager.Instance.UserData.currentOpenedEventPlays = 0;
		UserDataManager.Instance.UserData.currentOpenedEventWonCount = 0;
		UserDataManager.Instance.UserData.currentOpenedEventLostCount = 0;
		UserDataManager.Instance.UserData.currentOpenedEventRewardClaimPending = false;
		// The step count restarts at 1 while the step index restarts at 0.
		UserDataManager.Instance.UserData.currentOpenedEventStepCount = 1;
		UserDataManager.Instance.UserData.currentOpenedEventStep = 0;
		UserDataManager.Instance.UserData.currentOpenedEventPoints = 0;
		UserDataManager.Instance.UserData.eventAnnouncementLastDayShown = 0;
		UserDataManager.Instance.UserData.currentOpentEventClaimedRewards.Clear();
		UserDataManager.Instance.UserData.playedEvents.Clear();
		UserDataManager.Instance.UserData.wonEvents.Clear();

		// The manager closes its open event after the saved event fields have been cleared.
		EventChallengeManager.Instance.CloseEvent();
	}

	private void UnlockNextSetting()
	{
		ProgressManager pm = ProgressManager.Instance;
		var entries = MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries;
		// Tournaments are walked in master list order, and the first locked one is unlocked before
		// the loop stops, so each click unlocks at most one. If all are unlocked, only the save
		// runs.
		for (int i = 0; i < entries.Count; i++)
		{
			TournamentsProgressData tournamentProgress = pm.GetTournamentProgress(entries[i].Id);
			if (!tournamentProgress.tournamentUnlocked)
			{
				pm.UnlockTournament(entries[i].Id);
				break;
			}
		}
		UserDataManager.Instance.Save(true);
	}

	private void CompleteEventMilestone()
	{
		EventChallengeManager emc = EventChallengeManager.Instance;

		if (emc.currentOpenedEvent != null && emc.currentOpenedEvent is IEventChallengeMilestones) {
			// add points of this milestone and increase step
			EventChallengeBase currEvent = emc.currentOpenedEvent;
			IEventChallengeMilestones currMilestone = (IEventChallengeMilestones)currEvent;

			if (currMilestone.GetNumMilestones() > UserDataManager.Instance.UserData.currentOpenedEventStep) {
				// pointsDiff brings the points exactly to the current milestone's accumulated
				// total, e.g. 120 points toward a 200 milestone adds 80.
				int pointsDiff = currMilestone.GetMilestoneAccumPoints(UserDataManager.Instance.UserData.currentOpenedEventStep) - UserDataManager.Instance.UserData.currentOpenedEventPoints;
				UserDataManager.Instance.UserData.currentOpenedEventPoints += pointsDiff;
				UserDataManager.Instance.UserData.currentOpenedEventRewardClaimPending = true;
				// Marks the reward of the milestone being completed as claimed, indexed by the
				// step before it is incremented.
				UserDataManager.Instance.UserData.currentOpentEventClaimedRewards[UserDataManager.Instance.UserData.currentOpenedEventStep] = 1;
				UserDataManager.Instance.UserData.currentOpenedEventStep++;

				// E.g. with 3 milestones, completing step index 2 makes the step 3, equal to the
				// count, so the event counts as won; the Contains check keeps its ID from being
				// added twice.
				if (currMilestone.GetNumMilestones() == UserDataManager.Instance.UserData.currentOpenedEventStep && !UserDataManager.Instance.UserData.wonEvents.Contains(currEvent.eventId)) {
					UserDataManager.Instance.UserData.wonEvents.Add(currEvent.eventId);		// complete last milestone == event won
				}
			}
		}
	}

	private void AddEventTicket()
	{
		if (EventChallengeManager.Instance.currentOpenedEvent is IEventChallengeEnergy) {
			// add max number of energies
			UserDataManager.Instance.UserData.currentOpenedEventEnergies = (EventChallengeManager.Instance.currentOpenedEvent as IEventChallengeEnergy).GetEnergies();
			UserDataManager.Instance.UserData.currentOpenedEventEnergyRecoverTime = 0;
			UserDataManager.Instance.UserData.currentOpenedEventIsRecoveringEnergy = false;
		}
	}

	private void AddAllPlayers ()
	{
		List<PlayerPropertiesEntry> playerEntries = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries;
		// Adds every player in the master list with that entry's appearanceId.
		for (int i = 0; i < playerEntries.Count; i++) {
			UserDataManager.Instance.UserData.AddPlayer(new PlayerDataProps(playerEntries[i].Id, playerEntries[i].appearanceId));
		}
	}
}
