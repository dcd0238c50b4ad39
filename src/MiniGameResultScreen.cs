/*
 * Shows the outcome of a finished minigame and delivers its rewards. InitCommon finds the data for
 * the first player of team 1, places a pooled portrait, reads skullies, gems, XP and score from
 * StartMatchInfo, spends an XP boost when enough energy drink is held, stores a new high score and
 * picks button layouts. Update first registers skullies and gems with RewardsDataManager once,
 * after at least TIME_FRAME_COUNT frames have passed since lastFrameCount. It then steps a state
 * machine that animates each non-zero reward in turn and finally registers the score with missions
 * and challenges. The portrait goes back to its pool when the screen is about to hide.
 */
using UnityEngine;
using System;
using TMPro;

public class MiniGameResultScreen : LordUIScreen
{
	public const string GUIName = "MiniGameResultScreen";

	/// <summary>
	/// Reward icons rest at 0.9 scale and grow to 1.2 while their reward is being delivered.
	/// </summary>
	const float iconNormalScale = 0.9f;
	const float iconExpandedScale = 1.2f;
	/// <summary>
	/// Frames between Update's timed actions: the one-time currency grant and each refresh of the
	/// boost countdown. At 60 fps this is about half a second.
	/// </summary>
	const int TIME_FRAME_COUNT = 30;

	#region References

	public LordUIButton buttonBackToMainMenu;
	public LordUIButton buttonPlayAgain;

	public LordUILayout playButtonLayout;

	public LordUITextMeshPro bonusXpRequirement;

	public TextMeshProUGUI scoreAmount;
	public TextMeshProUGUI skulliesAmount;
	public TextMeshProUGUI gemsAmount;
	public TextMeshProUGUI xpAmount;
	public RectTransform skulliesIconRT;
	public RectTransform gemsIconRT;
	public RectTransform xpIconRT;

	public LordUILayout xpBoostLayout;
	public LordUITextMeshPro xpBoostText;
	public LordUITextMeshPro xpBoostTimeText;

	public Transform portraitParent;
	public GameObject portraitPrefab;
	private PlayerPortraitElement playerPortrait;

	public GameObject newHiScoreGO;

	#endregion References

	#region Common

	protected override void InitCommon()
	{
		userDataManager = Singleton<UserDataManager>.Instance;
		userData = userDataManager.UserData;

		topBar = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(TopBarScreen.GUIName).GetComponent<TopBarScreen>();

		// Find the player who played in this game
		string playerId = MonoBehaviorSingleton<TeamManager>.Instance.GetTeam1().GetPlayerByIdx(0).GetPlayerId();

		// Stops at the first player whose id matches exactly.
		foreach (PlayerDataProps pdp in userData.players)
		{
			if (string.Compare(pdp.playerId, playerId, StringComparison.InvariantCulture) == 0)
			{
				selPlayerDataProps = pdp;
				break;
			}
		}

		// Create the player portrait
		Pool portraitPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(portraitPrefab.name);

		// A pooled object may carry its transform from earlier use, so its parent, scale, position
		// and rotation are set here.
		playerPortrait = portraitPool.Retrieve().GetComponent<PlayerPortraitElement>();

		playerPortrait.transform.SetParent(portraitParent);
		playerPortrait.transform.localScale = Vector3.one;
		playerPortrait.transform.localPosition = Vector3.zero;
		playerPortrait.transform.localRotation = Quaternion.identity;

		bool shiny = userData.IsCaptain(playerId);

		playerPortrait.Init(null, selPlayerDataProps, PortraitType.LINE_UP, shiny);

		// Update leaves this state only once topBar is not null.
		state = State.WaitingToDeliver;

		skulliesAmountValue = StartMatchInfo.miniGameResult.skulliesAmount;
		skulliesAmount.text = skulliesAmountValue.ToString();

		gemsAmountValue = StartMatchInfo.miniGameResult.gemsAmount;
		gemsAmount.text = gemsAmountValue.ToString();

		xpAmountValue = StartMatchInfo.miniGameResult.xpAmount;
		// The boost is used only when the full energy-drink cost is available; it adds its
		// percentage to the XP and spends that cost.
		bool xpBoosterApplied = userData.xpBooster >= StartMatchInfo.miniGameSelected.energyDrinkRequired;
		if (xpBoosterApplied)
		{
			// Integer arithmetic with the multiply first. For example, 150 XP and a modifier of 20
			// add 3000/100 = 30 for 180, while 4 XP adds 80/100 = 0.
			xpAmountValue += xpAmountValue * GameConstants.xpBoostModifier / 100;
			userDataManager.ChangeXPBoost(-StartMatchInfo.miniGameSelected.energyDrinkRequired);
		}
		// XP is credited here, before any animation. The XP step in Update only animates the level
		// bar from the player's stored values.
		selPlayerDataProps.AddXP(xpAmountValue);
		xpAmount.text = xpAmountValue.ToString();
		RefreshXpBoostMessage(xpBoosterApplied);

		score = StartMatchInfo.miniGameResult.currentScore;
		scoreAmount.text = score.ToString();
		int lastHighScore = StartMatchInfo.miniGameResult.lastHighScore;

		// Only a strictly higher score counts. The difficulty's int value indexes the per-type
		// high-score array, and an out-of-range index stores nothing though the banner still
		// shows.
		if (score > lastHighScore)
		{
			int miniGameIdx = (int)StartMatchInfo.miniGameSelected.difficulty;

			switch (StartMatchInfo.miniGameSelected.miniGameType)
			{
				case MiniGameType.KickToTargets:
					if (miniGameIdx < userData.kickToTargetsHighScore.Length)
					{
						userData.kickToTargetsHighScore[miniGameIdx] = score;
					}
					break;

				case MiniGameType.KickBalls:
					if (miniGameIdx < userData.kickBallsHighScore.Length)
					{
						userData.kickBallsHighScore[miniGameIdx] = score;
					}
					break;
			}

			newHiScoreGO.SetActive(true);
		}
		else
		{
			newHiScoreGO.SetActive(false);
		}

		// Make sure that reward icons are in normal size
		skulliesIconRT.localScale = Vector3.one * iconNormalScale;
		gemsIconRT.localScale = Vector3.one * iconNormalScale;
		xpIconRT.localScale = Vector3.one * iconNormalScale;

		// Reads xpBooster again after ChangeXPBoost may have run, so the layout reflects what
		// remains for another play.
		int energyDrinkRequired = StartMatchInfo.miniGameSelected.energyDrinkRequired;
		bonusXpRequirement.SetTags(energyDrinkRequired);

		if (Singleton<UserDataManager>.Instance.UserData.xpBooster >= energyDrinkRequired)
		{
			playButtonLayout.LoadFromLayout("EnergyDrink");
		}
		else
		{
			playButtonLayout.LoadFromLayout("NoEnergyDrink");
		}

		// Restarts delivery timing and re-arms the one-time currency grant each time the screen is
		// initialised.
		this.accumTime = 0;
		this.currencyAdded = false;
	}


	/// <summary>
	/// When on, shows the boost percentage. When off, stops the Pulse child, shows the recharge
	/// countdown, and arms its refresh. Resetting lastFrameCount also makes the currency grant wait
	/// TIME_FRAME_COUNT frames from here.
	/// </summary>
	private void RefreshXpBoostMessage(bool on)
	{
		if (on)
		{
			xpBoostLayout.LoadFromLayout("XP_on");
			xpBoostText.SetTags(GameConstants.xpBoostModifier);
		}
		else
		{
			Pulse pulseTimer = xpBoostLayout.GetComponentInChildren<Pulse>();
			pulseTimer.enabled = false; ;

			xpBoostLayout.LoadFromLayout("XP_off");
			UpdateXPBoostTime();

			this.updateXPBoostTime = true;
			this.lastFrameCount = UnityEngine.Time.frameCount;
		}
	}

	private void UpdateXPBoostTime()
	{
		double seconds = userDataManager.GetXpBoostChargeRemainingTime();

		// The remaining time is truncated to whole seconds before formatting.
		xpBoostTimeText.SetTags(StringUtil.IntToHMS((long)seconds));
	}

	void Update()
	{
		// Until both currencies are registered, Update returns early, so the countdown refresh and
		// the delivery animations wait for it.
		if (!this.currencyAdded)
		{
			if (UnityEngine.Time.frameCount - this.lastFrameCount >= TIME_FRAME_COUNT)
			{
				this.lastFrameCount = UnityEngine.Time.frameCount;

				Singleton<RewardsDataManager>.Instance.AddReward(PrizeItemType.SKULLIES, this.skulliesAmountValue, RewardType.GENERIC);
				Singleton<RewardsDataManager>.Instance.AddReward(PrizeItemType.GEMS, this.gemsAmountValue, RewardType.GENERIC);

				this.currencyAdded = true;
			}
			return;
		}

		// Only armed when the boost was not applied. The countdown text then refreshes every
		// TIME_FRAME_COUNT frames.
		if (this.updateXPBoostTime && UnityEngine.Time.frameCount - this.lastFrameCount >= TIME_FRAME_COUNT)
		{
			this.lastFrameCount = UnityEngine.Time.frameCount;
			this.UpdateXPBoostTime();
		}
				
		switch (state)
		{
			// Rewards are delivered in the order skullies, gems, XP. Any zero amount is skipped,
			// and with none at all the state goes straight to EnableButtons.
			case State.WaitingToDeliver:
				if (topBar != null)
				{
					if (skulliesAmountValue > 0)
					{
						state = State.DeliveringSkullies;
					}
					else if (gemsAmountValue > 0)
					{
						state = State.DeliveringGems;
					}
					else if (xpAmountValue > 0)
					{
						state = State.DeliveringXP;
					}
					else
					{
						state = State.EnableButtons;
					}
				}
				break;

			// Each delivering state lasts one frame: enlarge the icon, click, launch flying
			// objects from the amount label, then hand over to its wait state.
			case State.DeliveringSkullies:
				skulliesIconRT.localScale = Vector3.one * iconExpandedScale;

				AudioManager.Instance.PlaySound("uiClick");

				UIFlyingObjectsManager.Instance.SetInitialPosition(skulliesAmount.transform.position);
				GameEventDispatcher.Instance.Dispatch(this, new EvnShowFlyingObjects(FlyingObjectTypes.SKULLIES));

				accumTime = 0f;
				state = State.WaitDeliveringSkullies;
				break;

			case State.WaitDeliveringSkullies:
				accumTime += Time.deltaTime;

				// Skullies and gems each stay enlarged for just over 3 seconds. XP stays enlarged
				// for just over 1 second.
				if (accumTime > 3f)
				{
					skulliesIconRT.localScale = Vector3.one * iconNormalScale;
					accumTime = 0f;

					if (gemsAmountValue > 0)
					{
						state = State.DeliveringGems;
					}
					else if (xpAmountValue > 0)
					{
						state = State.DeliveringXP;
					}
					else
					{
						state = State.EnableButtons;
					}
				}
				break;

			case State.DeliveringGems:
				gemsIconRT.localScale = Vector3.one * iconExpandedScale;

				AudioManager.Instance.PlaySound("uiClick");

				UIFlyingObjectsManager.Instance.SetInitialPosition(gemsAmount.transform.position);
				GameEventDispatcher.Instance.Dispatch(this, new EvnShowFlyingObjects(FlyingObjectTypes.GEMS));

				accumTime = 0f;
				state = State.WaitDeliveringGems;
				break;

			case State.WaitDeliveringGems:
				accumTime += Time.deltaTime;

				if (accumTime > 3f)
				{
					gemsIconRT.localScale = Vector3.one * iconNormalScale;
					accumTime = 0f;

					if (xpAmountValue > 0)
					{
						state = State.DeliveringXP;
					}
					else
					{
						state = State.EnableButtons;
					}
				}
				break;

			case State.DeliveringXP:
				// A player at max level skips the XP animation entirely.
				if (!selPlayerDataProps.HasReachedMaxLevel())
				{
					xpIconRT.localScale = Vector3.one * iconExpandedScale;

					AudioManager.Instance.PlaySound("uiClick");

					playerPortrait.levelUI.InitXPAnim(
						selPlayerDataProps.LastXpPercentage,
						selPlayerDataProps.GetLevelXPNorm(),
						selPlayerDataProps.JustLeveledUp,
						selPlayerDataProps.GetQualityLevel());

					accumTime = 0f;
					state = State.WaitDeliveringXP;
				}
				else
				{
					accumTime = 0f;
					state = State.EnableButtons;
				}
				break;

			case State.WaitDeliveringXP:
				accumTime += Time.deltaTime;

				if (accumTime > 1.0f)
				{
					xpIconRT.localScale = Vector3.one * iconNormalScale;
					accumTime = 0f;
					state = State.EnableButtons;
				}
				break;

			case State.EnableButtons:
				// Runs once, because the state then moves to End, which no case handles.
				MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterMiniGameScore(StartMatchInfo.miniGameSelected.miniGameType, StartMatchInfo.miniGameSelected.locId, score);

				state = State.End;
				break;
		}
	}

	/// <summary>
	/// Closing is allowed only after every delivery step has finished.
	/// </summary>
	public bool CanBeClosed()
	{
		return state == State.End || state == State.EnableButtons;
	}

	public void OnClose()
	{
		AudioManager.Instance.PlaySound("uiClick");

		GameLogic.Instance.LoadManagerScene();
	}

	#endregion Common

	/// <summary>
	/// Plays the back transition and dispatches the play-again event. No scene is loaded here.
	/// </summary>
	public void PlayAgain()
	{
		AudioManager.Instance.PlaySound("uiClick");

		// Play the back transition
		MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back");

		GameEventDispatcher.Instance.Dispatch(this, EvnMiniGamePlayAgain.notifier);
	}

	public void BackToMainMenu()
	{
		AudioManager.Instance.PlaySound("uiClick");

		GameLogic.Instance.LoadManagerScene();
	}

	#region Player Selector

	public void ChangePlayer()
	{
		playerSelectorPopup = (PlayerSelectorPopup)LordUIMsgBoxManager.Instance.ShowPopup("PlayerSelectorPopup", OnConfirmPlayerSelectorPopupClose);
	}

	private void OnConfirmPlayerSelectorPopupClose(LordUIMsgBox popup, MsgBoxResult result)
	{
		// Only the portrait changes. selPlayerDataProps keeps the original player, who already
		// received the XP.
		var player = playerSelectorPopup.GetPlayerSelected();
		PlayerDataProps p = userData.GetPlayerData(player.PlayerId);

		playerPortrait.Init(null, p, PortraitType.LINE_UP, userData.IsCaptain(player.PlayerId));
	}

	#endregion Player Selector

	protected override void OnAboutToBeHidden()
	{
		// Gives the portrait back so the next InitCommon can retrieve one from the pool.
		playerPortrait.GetComponent<PoolGameObject>().Return();
	}

	#region Private fields

	/// <summary>
	/// Update walks these states in declared order, skipping deliveries with zero amounts.
	/// </summary>
	enum State
	{
		WaitingToDeliver,
		DeliveringSkullies,
		WaitDeliveringSkullies,
		DeliveringGems,
		WaitDeliveringGems,
		DeliveringXP,
		WaitDeliveringXP,
		EnableButtons,
		End,
	}

	private State state;
	private float accumTime;

	private int skulliesAmountValue;
	private int gemsAmountValue;
	/// <summary>
	/// Holds the XP after any boost has been added.
	/// </summary>
	private int xpAmountValue;

	private int score;

	private PlayerDataProps selPlayerDataProps;
	private UserData userData;
	private UserDataManager userDataManager;
	private PlayerSelectorPopup playerSelectorPopup;

	/// <summary>
	/// Shared by the currency grant and the countdown refresh.
	/// </summary>
	private int lastFrameCount = 0;
	private bool updateXPBoostTime = false;
	private bool currencyAdded = false;

    private TopBarScreen topBar;
	#endregion Private fields
}
