/*
 * Debug screen that either unlocks every tournament in the master list or wipes tournament
 * progress. Both actions refresh the active CupsScreen and force a save, so the CupsScreen must
 * already be open when a button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheatsCupsScreen : MonoBehaviour
{
	public static string GUIName = "CHEATS_CupsScreen";

	public Button enableAllCups;

	public Button resetAllCups;

	public Button closeButton;

	private void Start()
	{
		enableAllCups.onClick.AddListener(EnableAllCups);
		resetAllCups.onClick.AddListener(ResetAllCups);
		closeButton.onClick.AddListener(OnCloseButton);
	}

	private void EnableAllCups()
	{
		// Each entry is unlocked in list order, so lastTournamentUnlocked ends up holding the last
		// entry's Id; with an empty list it is left unchanged.
		ProgressManager instance = Singleton<ProgressManager>.Instance;
		List<TournamentEntry> entries = MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries;
		for (int i = 0; i < entries.Count; i++)
		{
			instance.UnlockTournament(entries[i].Id);
			Singleton<UserDataManager>.Instance.UserData.lastTournamentUnlocked = entries[i].Id;
		}
		CupsScreen component = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(CupsScreen.GUIName).GetComponent<CupsScreen>();
		component.Reset();
		Singleton<UserDataManager>.Instance.Save(forceSave: true);
	}

	private void ResetAllCups()
	{
		ProgressManager instance = Singleton<ProgressManager>.Instance;
		List<TournamentEntry> entries = MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries;
		instance.ResetTournamentsProgress();
		CupsScreen component = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(CupsScreen.GUIName).GetComponent<CupsScreen>();
		component.Reset();
		Singleton<UserDataManager>.Instance.Save(forceSave: true);
		// The per-tournament PlayerPrefs flags are zeroed after the save, one key for each entry
		// Id.
		for (int i = 0; i < entries.Count; i++)
		{
			PlayerPrefs.SetInt("DoTournamentTransition_" + entries[i].Id, 0);
		}
	}

	private void OnCloseButton()
	{
		MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
	}
}
