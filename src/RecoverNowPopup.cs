/*
 * Confirmation popup for paying gems to end a player's condition early. SetPlayerProps must be
 * called after activation: it stores the player and condition, reads that condition's gem rate and
 * fills the texts. Until then playerProps is null and Update does nothing. RecoverNowDown charges
 * recoverCost, the price last computed for display. It then either clears the condition and closes
 * at once, or, for stamina, animates the bar to full before closing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RecoverNowPopup : LordUIScreen
{
	public const string GUIName = "RecoverConfirmPopup";

	public LordUIButton recoverButton;
	public LordUITextMeshPro titleText;
	public LordUITextMeshPro recoverTimeText;
	public LordUITextMeshPro timeLeftText;
	public LordUITextMeshPro priceText;

	public Image staminaBar;
	public LordUITextMeshPro staminaValue;

	private PlayerProps playerProps;

	private int recoverStaminaCostInGems;
	private int recoverInjuryCostInGems;
	private int recoverSuspensionCostInGems;
	private int recoverWorkingOutCostInGems;

	private float accumTime;

	/// <summary>
	/// Phase of the popup: SetPlayerProps sets UpdateValues, RecoverNowDown may set Filling, and
	/// Update moves Filling to WaitToClose.
	/// </summary>
	private State state;
	/// <summary>
	/// Stamina at the moment of purchase; it is the start point of the fill animation.
	/// </summary>
	private float initialStaminaValue;

	private PlayerConditionState conditionState;

	/// <summary>
	/// Last price written by the refresh methods and read by RecoverNowDown, so the amount charged
	/// matches the displayed price.
	/// </summary>
	private int recoverCost;

	protected override void InitCommon()
	{
		// Re-enables the button that RecoverNowDown disables after a purchase.
		recoverButton.interactable = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (playerProps != null)
		{
			switch (this.state)
			{
				case State.UpdateValues:
					accumTime += Time.deltaTime;
					if (accumTime > 1f)
					{
						accumTime = 0;
						switch (conditionState)
						{
							case PlayerConditionState.LowStamina:
								UpdateStaminaValues();
								UpdateStaminaTimeLeftText();
								break;

							case PlayerConditionState.Injured:
								UpdateInjuryTimeLeftText();
								break;

							case PlayerConditionState.Suspended:
								UpdateSuspensionTimeLeftText();
								break;

							case PlayerConditionState.WorkingOut:
								UpdateWorkingOutTimeLeftText();
								break;
						}
					}
					break;

				case State.Filling:
					accumTime += Time.deltaTime;
					// Mathf.Lerp clamps t to [0,1]. With a start of 0.4, after 0.5 s stamina is
					// 0.7. The value is written into progressData each frame, so the bar, price
					// and countdown follow it.
					playerProps.progressData.UpdateStaminaValue(Mathf.Lerp(initialStaminaValue, 1f, accumTime));
					UpdateStaminaValues();
					UpdateStaminaTimeLeftText();

					// After a second, stamina is forced to exactly 1, and accumTime is reset so
					// WaitToClose times its half second from zero.
					if (accumTime > 1f)
					{
						accumTime = 0;
						playerProps.progressData.UpdateStaminaValue(1f);
						state = State.WaitToClose;
					}

					break;

				case State.WaitToClose:
					accumTime += Time.deltaTime;
					// OnClose plays the click sound and deactivates this popup.
					if (accumTime > 0.5f)
					{
						OnClose();
					}
					break;
			}
		}
	}

	public void SetPlayerProps(PlayerProps playerProps, PlayerConditionState conditionState)
	{
		this.playerProps = playerProps;
		this.conditionState = conditionState;
		this.state = State.UpdateValues;

		LordUILayout layout = GetComponent<LordUILayout>();

		// Each case loads only its own gem rate; the other rates stay 0.
		switch (conditionState)
		{
			case PlayerConditionState.LowStamina:
				recoverTimeText.text = LordUILocalization.Instance.GetText("Stats", "StaminaFullTime", "Full recovery time");
				titleText.text = LordUILocalization.Instance.GetText("Stats", "ConfirmRecoverNow", "CONFIRM RECOVER NOW");

				recoverStaminaCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverStaminaCostInGems").Value);
				layout.LoadFromLayout("Stamina");
				UpdateStaminaValues();
				UpdateStaminaTimeLeftText();
				break;

			case PlayerConditionState.Injured:
				recoverTimeText.text = LordUILocalization.Instance.GetText("Stats", "RecoveryTime", "Recovery time");
				titleText.text = LordUILocalization.Instance.GetText("Stats", "ConfirmRecoverNow", "CONFIRM RECOVER NOW");
				recoverInjuryCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverInjuryCostInGems").Value);
				layout.LoadFromLayout("Injury");
				UpdateInjuryTimeLeftText();
				break;

			case PlayerConditionState.Suspended:
				recoverTimeText.text = LordUILocalization.Instance.GetText("Stats", "RecoveryTime", "Recovery time");
				titleText.text = LordUILocalization.Instance.GetText("Stats", "ConfirmClearRedCardsNow", "CONFIRM CLEAR RED CARDS NOW");
				recoverSuspensionCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverSuspensionCostInGems").Value);
				layout.LoadFromLayout("Suspended");
				UpdateSuspensionTimeLeftText();
				break;

			case PlayerConditionState.WorkingOut:
				recoverTimeText.text = LordUILocalization.Instance.GetText("Stats", "RecoveryTime", "Recovery time");
				titleText.text = LordUILocalization.Instance.GetText("Stats", "EndWorkingOutNow", "END WORK OUT NOW");
				recoverWorkingOutCostInGems = Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("RecoverWorkingOutCostInGems").Value);
				layout.LoadFromLayout("Suspended");
				UpdateWorkingOutTimeLeftText();
				break;
		}
	}
	#region stamina

	private void UpdateStaminaValues()
	{
		float stamina = playerProps.progressData.GetStamina();
		staminaBar.fillAmount = (float)stamina;
		staminaValue.text = String.Format("{0:0.00} %", stamina * 100);
	}

	private void UpdateStaminaTimeLeftText()
	{
		float usedStamina = 1 - playerProps.progressData.GetStamina();
		float recoverTimeInSecs = playerProps.progressData.GetStaminaRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);
		// For example, stamina 0.75 with rate 20 gives floor(0.25 × 20) = 5. The clamp keeps the
		// price at least 1, so stamina 0.98 with rate 20 costs 1 gem.
		recoverCost = (int)Mathf.Clamp(Mathf.Floor(usedStamina * recoverStaminaCostInGems), 1, float.MaxValue);
		priceText.text = String.Format("{0}", recoverCost);

		if (recoverCost > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			priceText.color = Color.red;
		}
		else
		{
			priceText.color = Color.white;
		}
	}

	#endregion

	#region injury
	private void UpdateInjuryTimeLeftText()
	{
		float recoverTimeInSecs = playerProps.progressData.GetInjuryRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);

		// The rate is per day of remaining time: 43200 s at rate 10 costs 5 gems, and any shorter
		// time costs at least 1.
		recoverCost = (int)Mathf.Clamp(recoverTimeInSecs * recoverInjuryCostInGems / 86400, 1, float.MaxValue);
		priceText.text = String.Format("{0}", recoverCost);

		if (recoverCost > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			priceText.color = Color.red;
		}
		else
		{
			priceText.color = Color.white;
		}
	}

	#endregion

	#region suspension

	private void UpdateSuspensionTimeLeftText()
	{
		float recoverTimeInSecs = playerProps.progressData.GetSuspensionRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);

		// Same per-day formula using the suspension rate, with a minimum of 1.
		recoverCost = (int)Mathf.Clamp(recoverTimeInSecs * recoverSuspensionCostInGems / 86400, 1, float.MaxValue);
		priceText.text = String.Format("{0}", recoverCost);

		if (recoverCost > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			priceText.color = Color.red;
		}
		else
		{
			priceText.color = Color.white;
		}
	}

	#endregion

	#region training

	private void UpdateWorkingOutTimeLeftText()
	{
		float recoverTimeInSecs = playerProps.progressData.GetWorkingOutRecoveryTimeInSecs();
		SetTimeInTimeLeftText(recoverTimeInSecs);

		// Same per-day formula using the workout rate, with a minimum of 1.
		recoverCost = (int)Mathf.Clamp(recoverTimeInSecs * recoverWorkingOutCostInGems / 86400, 1, float.MaxValue);
		priceText.text = String.Format("{0}", recoverCost);

		if (recoverCost > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			priceText.color = Color.red;
		}
		else
		{
			priceText.color = Color.white;
		}
	}
	
	#endregion

	private void SetTimeInTimeLeftText(float timeLeftSecs)
	{
		timeLeftText.text = DateUtil.FormatTimeHMSCountdown((int)timeLeftSecs);
	}

	public void OnClose()
	{
		MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
		MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
	}

	public void RecoverNowDown()
	{
		// When the displayed price exceeds the user's hard currency, the not-enough-gems screen is
		// shown, nothing is charged, and the popup stays in its current state.
		if (recoverCost > Singleton<UserDataManager>.Instance.UserData.hardCurrency)
		{
			NotEnoughCurrencyScreen.ShowForGems();
		}
		else
		{
			// Resetting the timer makes the Filling animation start exactly at
			// initialStaminaValue.
			accumTime = 0;

			// The gems are deducted before the condition is cleared.
			Singleton<UserDataManager>.Instance.ChangeHardCurrency(-recoverCost);
			MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("upgradePlayer");

			switch (conditionState)
			{

				// Stamina is not set here; Update's Filling state raises it and sets it to 1 at
				// the end.
				case PlayerConditionState.LowStamina:
					this.initialStaminaValue = playerProps.progressData.GetStamina();
					this.state = State.Filling;
					break;

				case PlayerConditionState.Injured:
					playerProps.progressData.ClearInjury();
					MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
					// Only healing an injury is registered with MissionAndChallengeRegister.
					MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterHealPlayer();
					break;

				case PlayerConditionState.Suspended:
					playerProps.progressData.ClearSuspension();
					MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
					break;

				case PlayerConditionState.WorkingOut:
					playerProps.progressData.ClearWorkingOut();
					MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
					break;
			}

			// Disabling the button stops a second charge while the stamina animation runs;
			// InitCommon enables it again.
			recoverButton.interactable = false;
		}
	}

	private enum State
	{
		UpdateValues,
		Filling,
		WaitToClose
	}

}
