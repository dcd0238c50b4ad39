/*
 * XP boost counter that also keeps a timer label up to date. Update does nothing while
 * DateTimeManager is syncing. Otherwise it asks UserDataManager to check the booster charge about
 * once a second. It shows a localized "Full" text once the booster reaches the maximum, or the
 * remaining charge time in hours, minutes and seconds.
 */
using UnityEngine;

public class XPBoostCounter : TopBarCounter
{
	public LordUITextMeshPro	timerText;

	const float	CHECK_TIME = 1f;
	bool		full;

	/// <summary>
	/// Starting at CHECK_TIME makes the first unsynced frame run a charge check at once.
	/// </summary>
	float						currentTime = CHECK_TIME;
	DateTimeManager				dateTimeManager;

	void Awake()
	{
		dateTimeManager = MonoBehaviorSingleton<DateTimeManager>.Instance;
	}

	protected override int GetRealValue()
	{
		return userData.xpBooster;
	}

	void Update()
	{
		if(dateTimeManager.SyncingTime)
			return;
		
		currentTime += Time.unscaledDeltaTime;

		if(currentTime >= CHECK_TIME)
		{
			currentTime = 0f;
			userDataManager.CheckXpBoosterCharge();
		}
		if(userData.xpBooster >= GameConstants.maxXPBoosts)
		{
			// The full flag makes the "Full" text be written only once for each time the counter
			// fills.
			if(!full)
			{
				full = true;
				timerText.SetTags(LordUILocalization.Instance.GetText("XpBoostPopup", "Full", "BAD_TEXT"));
			}
		}
		else
		{
			if(full)
				full = false;
			// Below the maximum the remaining time is rewritten every frame.
			timerText.SetTags(StringUtil.IntToHMS((long)userDataManager.GetXpBoostChargeRemainingTime()));
		}
	}
}
