/*
 * Debug popup that shifts game time by whole hours. Pending hours are set through ChangeHours,
 * which never lets them drop below zero. Apply adds them to the offset stored in PlayerPrefs under
 * CHEATS_TIME_MACHINE, and Reset sets that offset to zero. After each change the texts show the
 * time without cheats, the current time, and the current time plus the pending hours.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CheatsTimePopup : MonoBehaviour
{
	private const string SERVER_TIME_TEXT = "Real time:\n{0}";
	private const string CURRENT_TIME_TEXT = "Current Time:\n{0}";
	private const string FUTURE_TIME_TEXT = "Time will be:\n{0}";

	public Text hoursText;
	public Text serverDateText;
	public Text currentDateText;
	public Text futureSateText;
	public Button applyButton;
	public Button resetButton;
	public Button closeButton;

	private int hoursToAdd;
	private DateTimeManager dateTimeManager;

	private DateTime futureDateTime;

	private void Start()
	{
		dateTimeManager = DateTimeManager.Instance;

		UpdateHourTexts();
		applyButton.onClick.AddListener(OnApplyButton);
		resetButton.onClick.AddListener(OnResetButton);
		closeButton.onClick.AddListener(OnCloseButton);
	}

	private void OnCloseButton()
	{
		gameObject.SetActive(false);
	}

	private void OnApplyButton()
	{
		int currentCheatTime = PlayerPrefs.GetInt("CHEATS_TIME_MACHINE", 0);
		// Hours build up across applies, e.g. a stored 5 plus 3 pending stores 8.
		PlayerPrefs.SetInt("CHEATS_TIME_MACHINE", currentCheatTime + hoursToAdd);
		hoursToAdd = 0;
		UpdateHourTexts();
	}

	private void OnResetButton()
	{
		hoursToAdd = 0;
		PlayerPrefs.SetInt("CHEATS_TIME_MACHINE", 0);
		UpdateHourTexts();
	}

	public void ChangeHours(int change)
	{
		hoursToAdd += change;
		if (hoursToAdd < 0)
		{
			hoursToAdd = 0;
		}
		UpdateHourTexts();
	}

	private void UpdateHourTexts()
	{
		hoursText.text = hoursToAdd.ToString();
		DateTime serverDateTime = dateTimeManager.GetLocalDateTimeNoCheats();
		DateTime currentDateTime = dateTimeManager.GetLocalDateTime();
		// Only a preview; nothing is stored until Apply.
		futureDateTime = currentDateTime.AddHours(hoursToAdd);
		serverDateText.text = string.Format(SERVER_TIME_TEXT, serverDateTime);
		currentDateText.text = string.Format(CURRENT_TIME_TEXT, currentDateTime);
		futureSateText.text = string.Format(FUTURE_TIME_TEXT, futureDateTime);
	}

}
