/*
 * Shows a pooled 3D album card for a rewarded player and blocks closing for the first 1500 ms.
 * Show stores the player and reward type statically before activating the GUI, and InitCommon
 * builds the card from them. Close returns the card to its pool, deactivates the GUI, notifies
 * DialogManager for dialog rewards and dispatches EvnPrizeScreenClose.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PlayerRewardPopup : LordUIScreen 
{
	public const string GUIName = "PlayerRewardPopup";
	//in ms
	private const float ENABLE_CLOSE_TIME = 1500;
	
	public Transform cardParent;
	public LordUIButton closeButton;
	private AlbumCard3D playerCard;
	private static PlayerDataProps playerDataProps;
	private static RewardType rewardType;

	//track time since opening to prevent closing the screen too quickly - make the user see the cool animation
	private DateTime openedTime;

	protected override void InitCommon()
	{
		closeButton.onClick.AddListener(Close);

		// Without player data, no card is built and the opening time is not recorded.
		if (playerDataProps == null)
		{
			return;
		}

		playerCard = MonoBehaviorSingleton<PoolManager>.Instance.GetPool("AlbumCard3D").Retrieve().GetComponent<AlbumCard3D>();
		playerCard.transform.SetParent(cardParent);
		playerCard.transform.localPosition = Vector3.zero;
		playerCard.transform.localScale = Vector3.one;
		// The last argument is true only when the player's absolute XP is above zero.
		playerCard.InitWithPlayer(playerDataProps, true, false, (playerDataProps.GetAbsXP() > 0));

		openedTime = DateTime.Now;
	}

	public void Close()
	{
		// A press 900 ms after opening is ignored, while one at 1600 ms goes ahead.
		if ((DateTime.Now - openedTime).TotalMilliseconds < ENABLE_CLOSE_TIME)
		{
			return;
		}
		
		playerCard.GetComponent<PoolGameObject>().Return();
		LordUIManager.Instance.DeactivateGUI(GUIName);

		if(rewardType == RewardType.DIALOG_REWARD)
			DialogManager.Instance.OnPrizeScreenClosed();

		GameEventDispatcher.Instance.Dispatch(this, new EvnPrizeScreenClose());
	}

	public static void Show(PlayerDataProps playerDataProps, RewardType rewardType = RewardType.GENERIC)
	{
		PlayerRewardPopup.playerDataProps = playerDataProps;
		PlayerRewardPopup.rewardType = rewardType;
		LordUIManager.Instance.ActivateGUI(GUIName);
	}
}
