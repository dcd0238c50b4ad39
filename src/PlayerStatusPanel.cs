/*
 * Shows a player's current condition (injured, suspended, working out, low on stamina, or ready to
 * play) with a countdown and a gem price to end it early. InitValues must run first. It stores the
 * player, picks one condition by testing injury, suspension, workout and then stamina, reads that
 * condition's gem rate from the game constants, and calls the matching Show method. Each Show
 * method loads a named layout, sets localized texts and sets playerState. Update then refreshes
 * the countdown and price about once a second for that state. The recover button opens the
 * confirmation popup for the same player and state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerStatusPanel : MonoBehaviour
{
	/// <summary>
	/// Chooses which branch Update runs; it is assigned only by the Show methods.
	/// </summary>
	private PlayerConditionState playerState;
	private PlayerProps playerProps;

	public LordUITextMeshPro statusText;
	public LordUITextMeshPro timeleftText;
	public LordUITextMeshPro recoveryText;

	public LordUITextMeshPro buttonText;
	public LordUITextMeshPro buttonGemsText;
	public LordUITextMeshPro moreInfoText;

	public Image staminaBar;
	public LordUITextMeshPro staminaValue;

	/// <summary>
	/// Assigned only in InitValues, so every Show method depends on InitValues having run first.
	/// </summary>
	private LordUILayout layout;

	//stamina
	private double stamina;

	/// <summary>
	/// Seconds since the last refresh, shared by all states; resetting it to 0 after each refresh
	/// limits text updates to roughly one per second.
	/// </summary>
	private float accumTime;

	/// <summary>
	/// Only the rate for the condition InitValues finds is read from the constants; the other three
	/// stay 0.
	/// </summary>
	private int recoverStaminaCostInGems;
	private int recoverInjuryCostInGems;
	private int recoverSuspensionCostInGems;
	private int recoverWorkingOutCostInGems;



	// Update is called once per frame
	void Update()
	{
		// ReadyToPlay has no case, so once ShowReadyToUse changes playerState this switch stops
		// doing any work.
		switch (playerState)
		{
			case PlayerConditionState.LowStamina:
				// No condition check is needed here, because UpdateStaminaValues itself switches
				// to ready when stamina passes 0.99.
				accumTime += Time.deltaTime;
				if (accumTime > 1f)
				{
					accumTime = 0;
					UpdateStaminaValues();
					UpdateStaminaTimeLeftText();
				}
				break;

			case PlayerConditionState.Injured:
				// The condition can end while the panel is open; when progressData no longer
				// reports it, the panel switches to the ready layout instead of counting down.
				if (playerProps.progressData.IsInjured())
				{
					accumTime += Time.deltaTime;
					if (accumTime > 1f)
					{
						accumTime = 0;
						UpdateInjuryTimeLeftText();
					}
				}
				else
				{
					ShowReadyToUse();
				}

				break;

			case PlayerConditionState.Suspended:
				if (playerProps.progressData.IsSuspended())
				{
					accumTime += Time.deltaTime;
					if (accumTime > 1f)
					{
						accumTime = 0;
						UpdateSuspensionTimeLeftText();
					}
				}
				else
				{
					ShowReadyToUse();
				}

				break;

			case PlayerConditionState.WorkingOut:
				if (playerProps.progressData.IsWorkingOut())
				{
					accumTime += Time.deltaTime;
					if (accumTime > 1f)
					{
						accumTime = 0;
						UpdateWorkingOutTimeLeftText();
					}
				}
				else
				{
					ShowReadyToUse();
				}

				break;


		}

	}

	public void InitValues(PlayerProps playerProps)
	{
		this.playerProps = playerProps;
		layout = GetComponent<LordUILayout>();

		// The order of these tests decides priority: a player who is both injured and low on
		// stamina is shown as injured.
		if (playerProps.progressData.IsInjured())
		{
			recoverInjuryCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverInjuryCostInGems").Value);
			ShowInjuredValues();
			UpdateInjuryTimeLeftText();
		}
		else if (playerProps.progressData.IsSuspended())
		{
			recoverSuspensionCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverSuspensionCostInGems").Value);
			ShowSuspendedValues();
			UpdateSuspensionTimeLeftText();
		}
		else if (playerProps.progressData.IsWorkingOut())
		{
			recoverWorkingOutCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverWorkingOutCostInGems").Value);
			ShowWorkingOutValues();
			UpdateWorkingOutTimeLeftText();
		}
		else if (playerProps.progressData.GetStamina() < 0.99f)
		{
			recoverStaminaCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverStaminaCostInGems").Value);
			ShowStaminaValues();
		}
		else
		{
			ShowReadyToUse();
		}
	}


	private void ShowReadyToUse()
	{
		this.playerState = PlayerConditionState.ReadyToPlay;
		layout.LoadFromLayout("ReadyToUse");
		statusText.text = LordUILocalization.Instance.GetText("Stats", "ReadyToPlay", "READY TO PLAY");
		recoveryText.text = LordUILocalization.Instance.GetText("Stats", "ReadyToPlayDesc", "This player is in optimal conditions to play");
	}

	/// <summary>
	/// Passes the current playerState, which the popup uses to choose its layout, texts and cost
	/// formula.
	/// </summary>
	public void RecoverButtonDown()
	{
		MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
		var popup = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI("RecoverConfirmPopup");
		RecoverNowPopup recoverPopup = popup.GetComponent<RecoverNowPopup>();
		recoverPopup.SetPlayerProps(this.playerProps, playerState);
	}
	#region stamina

	private void ShowStaminaValues()
	{
		this.playerState = PlayerConditionState.LowStamina;
		layout.LoadFromLayout("Stamina");
		statusText.text = LordUILocalization.Instance.GetText("Stats", "STAMINA", "STAMINA");
		recoveryText.text = LordUILocalization.Instance.GetText("Stats", "StaminaFullTime", "Full recovery time");
		buttonText.text = LordUILocalization.Instance.GetText("Stats", "RecoverNow", "RECOVER NOW");
		UpdateStaminaValues();
		UpdateStaminaTimeLeftText();
	}

	/// <summary>
	/// Above 0.99 this switches to ready; otherwise a stamina of 0.4567 fills the bar to 0.4567 and
	/// shows "45.67 %".
	/// </summary>
	private void UpdateStaminaValues()
	{
		stamina = playerProps.progressData.GetStamina();

		if (stamina > 0.99)
		{
			ShowReadyToUse();
		}
		else
		{
			staminaBar.fillAmount = (float)stamina;
			staminaValue.text = String.Format("{0:0.00} %", stamina * 100);
		}
		
	}

	/// <summary>
	/// The price is the floor of missing stamina times the rate: stamina 0.75 with rate 20 gives
	/// floor(0.25 × 20) = 5 gems. There is no minimum here, so stamina 0.98 with rate 20 shows 0.
	/// The price turns red when it exceeds the user's hard currency.
	/// </summary>
	private void UpdateStaminaTimeLeftText()
	{

		float usedStamina = 1 - playerProps.progressData.GetStamina();
		float recoverTimeInSecs = playerProps.progressData.GetStaminaRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);

		int costInGems = (int)Mathf.Floor(usedStamina * recoverStaminaCostInGems);
		buttonGemsText.text = String.Format("{0}", costInGems);
		if (costInGems > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			buttonGemsText.color = Color.red;
		}
		else
		{
			buttonGemsText.color = Color.white;
		}
		
	}
	#endregion

	#region injury

	private void ShowInjuredValues()
	{
		this.playerState = PlayerConditionState.Injured;
		layout.LoadFromLayout("Injured");
		this.statusText.text = LordUILocalization.Instance.GetText("Stats", "INJURED", "INJURED");
		recoveryText.text = LordUILocalization.Instance.GetText("Stats", "RecoveryTime", "Recovery time");
		buttonText.text = LordUILocalization.Instance.GetText("Stats", "RecoverNow", "RECOVER NOW");
		// The key is "Injury" followed by the formatted injuryType, so each injury type can have
		// its own description.
		moreInfoText.text = LordUILocalization.Instance.GetText("Stats", String.Format("Injury{0}", playerProps.progressData.injuryType), string.Empty);
		UpdateStaminaTimeLeftText();
	}

	private void UpdateInjuryTimeLeftText()
	{
		float recoverTimeInSecs = playerProps.progressData.GetInjuryRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);

		// The rate is per day of remaining time, scaled by 86400 seconds. For example, 43200 s
		// left at rate 10 costs 5 gems, while 600 s left gives about 0.07, which the clamp raises
		// to 1. The int cast truncates, so 1.9 becomes 1.
		int costInGems = (int)Mathf.Clamp(recoverTimeInSecs * recoverInjuryCostInGems / 86400, 1, float.MaxValue);
		buttonGemsText.text = String.Format("{0}", costInGems);
		if (costInGems > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			buttonGemsText.color = Color.red;
		}
		else
		{
			buttonGemsText.color = Color.white;
		}

	}

	#endregion

	#region suspension

	private void ShowSuspendedValues()
	{
		this.playerState = PlayerConditionState.Suspended;
		layout.LoadFromLayout("Suspended");
		this.statusText.text = LordUILocalization.Instance.GetText("Stats", "SUSPENDED", "SUSPENDED");
		this.recoveryText.text = LordUILocalization.Instance.GetText("Stats", "ReturnTime", "Return time");
		this.buttonText.text = LordUILocalization.Instance.GetText("Stats", "ClearRedCards", "CLEAR RED CARDS");
		moreInfoText.text = LordUILocalization.Instance.GetText("Stats", "SuspendedDesc", "Red card suspension");
		UpdateSuspensionTimeLeftText();
	}

	private void UpdateSuspensionTimeLeftText()
	{
		// Same per-day formula as injury, using the suspension rate; the price is never below 1.
		float recoverTimeInSecs = playerProps.progressData.GetSuspensionRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);

		int costInGems = (int)Mathf.Clamp(recoverTimeInSecs * recoverSuspensionCostInGems / 86400, 1, float.MaxValue);
		buttonGemsText.text = String.Format("{0}", costInGems);
		if (costInGems > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			buttonGemsText.color = Color.red;
		}
		else
		{
			buttonGemsText.color = Color.white;
		}
	}

	#endregion

	#region training
	private void ShowWorkingOutValues()
	{
		this.playerState = PlayerConditionState.WorkingOut;
		layout.LoadFromLayout("WorkingOut");
		this.statusText.text = LordUILocalization.Instance.GetText("Stats", "WorkingOut", "WORKING OUT");
		recoveryText.text = LordUILocalization.Instance.GetText("Stats", "ReturnTime", "Return time");
		buttonText.text = LordUILocalization.Instance.GetText("Stats", "RecoverNow", "RECOVER NOW");
		moreInfoText.text = LordUILocalization.Instance.GetText("Stats", "WorkingOutDesc", "Working Out in the gym");
		UpdateWorkingOutTimeLeftText();
	}

	private void UpdateWorkingOutTimeLeftText()
	{
		// Same per-day formula as injury, using the workout rate; the price is never below 1.
		float recoverTimeInSecs = playerProps.progressData.GetWorkingOutRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);

		int costInGems = (int)Mathf.Clamp(recoverTimeInSecs * recoverWorkingOutCostInGems / 86400, 1, float.MaxValue);
		buttonGemsText.text = String.Format("{0}", costInGems);
		if (costInGems > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			buttonGemsText.color = Color.red;
		}
		else
		{
			buttonGemsText.color = Color.white;
		}
	}
	#endregion

	/// <summary>
	/// The cast drops fractional seconds before formatting, so 59.8 s is shown as 59.
	/// </summary>
	private void SetTimeInTimeLeftText(float timeLeftSecs)
	{
		timeleftText.text = DateUtil.FormatTimeHMSCountdown((int)timeLeftSecs);
	}

}
