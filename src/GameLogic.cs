/*
 * Runs the game's top-level flow as a state machine ticked in Update. Initialize enters START, the
 * first Update records network reachability and moves to FIRST_LOADING, and the shared GameLoader
 * is then ticked every frame until it finishes. The user's tutorial flags then decide between the
 * main menu (MANAGER) and the tutorial match (MATCH). ChangeState shows or hides the loading GUIs
 * as it switches, while several paths assign currentState directly to skip those side effects.
 * Around this sit the Escape/back-key handling, a PlayerPrefs-gated rate-us popup, saving on quit
 * or backgrounding, match and manager scene loading, full game reload, and a cheats-only OnGUI
 * overlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Unity calls Update, OnGUI, OnApplicationQuit and OnApplicationFocus on this component by name,
/// so those methods run without any caller in this class.
/// </summary>
public class GameLogic : MonoBehaviorSingleton<GameLogic>
{
	// State Machine
	private	GameLogicStates currentState;
	/// <summary>
	/// Baseline reachability captured in GameStart. CheckForInternetConnectionChange compares
	/// against it so that only changes after startup count.
	/// </summary>
	private NetworkReachability lastNetworkState;

    // Internet Connection
    private static float TIME_TO_CHECK_INTERNET = 2.0f;
	private float timerToCheckInternet = 0.0f;
    /// <summary>
    /// Minimum seconds between background saves in OnApplicationFocus. The absolute difference from
    /// lastSaveTime is compared against this value.
    /// </summary>
    private  double MIN_QUIT_SAVE_INTERVAL = 60;
	
    // Debug Graphics
	private Texture2D onGuiBackground;
	/// <summary>
	/// Selects what the OnGUI overlay draws. With None, only the cheat button area (when cheats are
	/// on) is processed.
	/// </summary>
	private OnGuiState onGuiState;
    /// <summary>
    /// The default DateTime is the earliest representable date, so the difference for the first
    /// background save is far above MIN_QUIT_SAVE_INTERVAL and that save goes through.
    /// </summary>
    private System.DateTime lastSaveTime = new System.DateTime();

    // Screen names
    public static string FIRST_LOADING_SCREEN = "LoadingScreen";
    public static string MATCH_LOADING_SCREEN = "MatchLoadingScreen";
    public static string LOADING_STADIUM_SCREEN = "LoadingStadiumScreen";

    public GameLogicStates CurrentState { get { return currentState; } }

    public enum GameLogicStates { START, UPDATING_PLAYER_SHIRT_PORTRAITS, FIRST_LOADING, LOADING, MANAGER, MATCH, RELOADINGSCENE }
    private enum OnGuiState
    {
        None,
        WaitingNewUser
    }

    /// <summary>
    /// Holds the text typed into the OnGUI text field across frames. OnGUI rebuilds the field on
    /// each call and writes the edited value back here.
    /// </summary>
    private string newEditorSocialId = string.Empty;

	/// <summary>
	/// Entering START means the first Update call runs GameStart, so loading starts one frame after
	/// initialization rather than inside it.
	/// </summary>
	protected override void Initialize ()
	{
        ChangeState(GameLogicStates.START);
	}

    // Use this for updating player shirt portrait
    public void RefreshPlayerShirtPortraits()
    {
        // The loader is switched to its portrait step before the state changes, so the next
        // Update's GameLoader.Update call runs that step.
        Singleton<GameLoader>.Instance.SetLoaderStepToCreatePlayerShirtTexture();
        // Set directly rather than through ChangeState so no loading screen is activated; the
        // loader keeps being ticked in Update and the state returns to MANAGER when it finishes.
        currentState = GameLogicStates.UPDATING_PLAYER_SHIRT_PORTRAITS;
    }

	#region Loader
    /// <summary>
    /// Method called when "Start"-State is complete
    /// </summary>
    private void GameStart ()
    {
        // Captured before loading starts, so a reachability change is only detected relative to
        // the state at launch.
        lastNetworkState = Application.internetReachability;
        // Through ChangeState, this shows the first loading screen and calls
        // GameLoader.StartLoading before the state is stored.
        ChangeState(GameLogicStates.FIRST_LOADING);
    }

    #endregion

    // Updating of State Machine
	private void Update ()
	{
		switch(currentState)
		{
		    case GameLogicStates.START:
				GameStart();
                break;
            // No loading screen was shown for this state, so the loader's completion is handled by
            // assigning MANAGER directly, without DeactivateLoadingScreen.
            case GameLogicStates.UPDATING_PLAYER_SHIRT_PORTRAITS:
                Singleton<GameLoader>.Instance.Update();
                if (Singleton<GameLoader>.Instance.Finished)
                {
                    currentState = GameLogicStates.MANAGER;
                }
                break;
            // Both loading states share this branch. DeactivateLoadingScreen later reads
            // currentState to decide which of the two loading GUIs to hide.
            case GameLogicStates.FIRST_LOADING:
            case GameLogicStates.LOADING:
				Singleton<GameLoader>.Instance.Update();
				if (Singleton<GameLoader>.Instance.Finished)
				{
					// Tutorial flags are read only after the loader reports Finished.
					UserData userData = Singleton<UserDataManager>.Instance.UserData;
					if (userData.gameplayTutorialDone)
					{
                        // ChangeState(MANAGER) hides the loading GUI while currentState still
                        // holds the loading value, and only then stores MANAGER. The main-menu
                        // transition runs after the screen is hidden.
                        ChangeState(GameLogicStates.MANAGER);
						MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("mainmenu");

                        // A user who has finished the gameplay tutorial but not the UI tutorial
                        // gets the booster-pack UI tutorial started right after the main menu
                        // opens.
                        if(!userData.uiTutorialDone)
                        {
                            TutorialManager tutorialManager = MonoBehaviorSingleton<TutorialManager>.Instance;
                            tutorialManager.InitUITutorials();
                            tutorialManager.PrepareTutorial(TutorialType.UI_BOOSTER_PACK);
                            tutorialManager.StartTutorial();
                        }
					}
					else
					{
                        // The loading screen must be hidden here, before ChangeState(MATCH).
                        // ChangeState has no MATCH case, and once MATCH is stored
                        // DeactivateLoadingScreen can no longer tell which screen was showing.
                        DeactivateLoadingScreen();
                        ChangeState(GameLogicStates.MATCH);
						// For TutorialAction, LoadMatchScene registers StartMatch as the
						// initialization callback, so the HUD transition and scene switch happen
						// when the tutorial setup reports done.
						this.LoadMatchScene(MatchModeType.TutorialAction);
					}
				}
            break;
			case GameLogicStates.MANAGER:
                // In MANAGER the back key is checked every frame before the cheat keys.
                CheckAndroidBackButton();

                // CHEATS
                if(Cheats.IsCheatsOn() && MonoBehaviorSingleton<LordUIManager>.Instance.IsActive("MainMenu"))
                {
                    if(Input.GetKeyDown(KeyCode.F))
                    {
                        this.LoadMatchScene(MatchModeType.TutorialFinalMatch);
                    }

                    else if(Input.GetKeyDown(KeyCode.W))
                    {
                        Debug.Log("LoadMatchScene Classic7vs7");
                        this.LoadMatchScene(MatchModeType.Classic7vs7);
                    }

                    else if(Input.GetKeyDown(KeyCode.E))
                    {
                        this.LoadMatchScene(MatchModeType.GoalkeeperPenaltyChallenge);
                    }

                    else if(Input.GetKeyDown(KeyCode.R))
                    {
                        this.LoadMatchScene(MatchModeType.ShooterPenaltyChallenge);
                    }
                    else if(Input.GetKeyDown(KeyCode.T))
                    {
                        this.LoadMatchScene(MatchModeType.TutorialAction);
                    }
                    else if(Input.GetKeyDown(KeyCode.N))
                    {
                        TutorialManager tutorialManager = MonoBehaviorSingleton<TutorialManager>.Instance;
                        tutorialManager.InitUITutorials();
                        tutorialManager.PrepareTutorial(TutorialType.UI_BOOSTER_PACK);
                        tutorialManager.StartTutorial();
                    }
                    else if(Input.GetKeyDown(KeyCode.X))
                    {
                        // The int overload of Random.Range excludes its maximum, so this adds
                        // between 1 and 19 hard currency. The soft-currency key below works the
                        // same way.
                        Singleton<UserDataManager>.Instance.ChangeHardCurrency(Random.Range(1, 20));
                    }
                    else if(Input.GetKeyDown(KeyCode.Z))
                    {
                        Singleton<UserDataManager>.Instance.ChangeSoftCurrency(Random.Range(1, 20));
                    }
                    else if(Input.GetKeyDown(KeyCode.C))
                    {
                        Singleton<UserDataManager>.Instance.ChangeXPBoost(1);
                        // Only the increase dispatches the flying energy-drink effect. The V key
                        // decreases the boost with no event.
                        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnShowFlyingObjects(FlyingObjectTypes.ENERGY_DRINK));
                    }
                    else if(Input.GetKeyDown(KeyCode.V))
                    {
                        Singleton<UserDataManager>.Instance.ChangeXPBoost(-1);
                    }
                    else if(Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        // Each number key adds a booster pack of its tier and then opens the prize
                        // screen to show it.
                        Singleton<RewardsDataManager>.Instance.AddBoosterPack(BoosterPackType.Common, false);
                        Singleton<RewardsViewManager>.Instance.ShowBoosterPackPrizeScreen();
                    }
                    else if(Input.GetKeyDown(KeyCode.Alpha2))
                    {
                        Singleton<RewardsDataManager>.Instance.AddBoosterPack(BoosterPackType.Silver, false);
                        Singleton<RewardsViewManager>.Instance.ShowBoosterPackPrizeScreen();
                    }
                    else if(Input.GetKeyDown(KeyCode.Alpha3))
                    {
                        Singleton<RewardsDataManager>.Instance.AddBoosterPack(BoosterPackType.Gold, false);
                        Singleton<RewardsViewManager>.Instance.ShowBoosterPackPrizeScreen();
                    }
                    else if(Input.GetKeyDown(KeyCode.Alpha4))
                    {
                        Singleton<RewardsDataManager>.Instance.AddBoosterPack(BoosterPackType.Platinum, false);
                        Singleton<RewardsViewManager>.Instance.ShowBoosterPackPrizeScreen();
                    }
                    else if(Input.GetKeyDown(KeyCode.Alpha8))
                    {
                        Singleton<UserDataManager>.Instance.UserData.AddXpToLevelUp();
                    }
                    else if(Input.GetKeyDown(KeyCode.Alpha9))
                    {
                        Singleton<UserDataManager>.Instance.UserData.AddXP(45);
                    }
                    else if (Input.GetKeyDown(KeyCode.Alpha0))
                    {
                        Singleton<UserDataManager>.Instance.UserData.ResetLevel();
                        // After resetting the level, the active top bar is told to refresh its
                        // level display so it matches the reset data.
                        MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(TopBarScreen.GUIName)
                            .GetComponent<TopBarScreen>().ResetLevelInfo();
                    }
                }
                break;
			case GameLogicStates.MATCH:
                // During a match only the back key is handled. The loader is not touched in this
                // state.
                CheckAndroidBackButton();
			break;
			// While the game reloads, Update deliberately does nothing so no loader or input logic
			// runs during the asynchronous scene load.
			case GameLogicStates.RELOADINGSCENE:
			break;
		}
	}

    /// <summary>
    /// Handles the Escape key, which Android raises for its back button, as a priority chain. Each
    /// check either consumes the key and returns or falls through to the next, so moving a check
    /// changes which screen reacts first. Some branches consume the key without any action,
    /// blocking back navigation on that screen.
    /// </summary>
    private void CheckAndroidBackButton()
    {
        // We check ESCAPE key, default behaviour of the android "back key"
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An active dialog takes priority: the key advances its text instead of closing
            // anything.
            if(MonoBehaviorSingleton<DialogManager>.Instance.isActiveAndEnabled &&
                MonoBehaviorSingleton<DialogManager>.Instance.HasActiveDialog())

            {
                MonoBehaviorSingleton<DialogManager>.Instance.ShowNextText();
                return;
            }

            // While a tutorial is set or its dialog is showing, or while the intro sign is up, the
            // key is swallowed entirely.
            bool isTutorialOn = MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() != TutorialType.NONE || 
                MonoBehaviorSingleton<TutorialManager>.Instance.GetState() == TutorialManagerStates.ON_DIALOG;

            bool isIntroSignActive = MonoBehaviorSingleton<IntroSignManager>.IsAvailable() && 
                MonoBehaviorSingleton<IntroSignManager>.Instance.IsActive();

            if(isTutorialOn || isIntroSignActive)
            {
                return;
            }

            {
                // The extra braces only scope popup. A character dialog popup ignores the key, and
                // any other popup is closed as if No was chosen.
                LordUIMsgBox popup = LordUIMsgBoxManager.Instance.CurrentPopup;
                if(popup != null)
                {               
                    if(popup is DialogMsgBoxWithCharacter)
                        return;
                    
                    popup.Close(MsgBoxResult.No);
                    return;
                }
            }

            // During the match intro, the key cancels through MatchManager.OnCancel.
            if(MonoBehaviorSingleton<MatchIntroScene>.IsAvailable() && 
                MonoBehaviorSingleton<MatchIntroScene>.Instance.IsActive())
            {
                MonoBehaviorSingleton<MatchManager>.Instance.OnCancel();
                return;
            }

            // During a replay, the key ends it by dispatching the same event a finished replay
            // would.
            if(MonoBehaviorSingleton<MatchManager>.IsAvailable() && 
                MonoBehaviorSingleton<MatchManager>.Instance.currentStateType == MatchStateType.Replay)
            {
                MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(
                    this, new EvnReplayFinished());
                
                return;
            }

            LordUIManager lordUIManager = MonoBehaviorSingleton<LordUIManager>.Instance;
            LordUITransitionManager transitionManager = lordUIManager.TransitionManager;

            // Both names are compared in lower case, so the capitalization of the transition state
            // name does not matter.
            if(transitionManager.CurrentState.ToLower() == "introsequencescreen"
                || (MonoBehaviorSingleton<MatchManager>.IsAvailable() && 
                MonoBehaviorSingleton<MatchManager>.Instance.currentStateType == MatchStateType.IntroScene)) {
                // Do not want to manage back button in Introscene
                return;
            }

            // Active GUIs are looked up by name. Every later check tests this dictionary, so a
            // screen counts only while it is active.
            Dictionary<string, LordUI> activeGUIs = lordUIManager.GetActiveGUIs();

            // BoosterPack
            if(activeGUIs.ContainsKey(BoosterPackScreen.GUIName))
            {
                return;
            }

            // Check for need to select match result (team or ball select, ...)
            if(activeGUIs.ContainsKey("ResultScreen") || activeGUIs.ContainsKey(VictoryScreen.GUIName))
            {
                return;
            }

            // ColorSelector
            if(activeGUIs.ContainsKey(ColorSelectorScreen.GUIName))
            {
                // The color selector handles the key as a cancel of the current selection.
                ColorSelectorScreen colorSelectorScreen = lordUIManager.GetActiveGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();
                colorSelectorScreen.CancelSelection();
                return;
            }

            // Album
            if(activeGUIs.ContainsKey(AlbumScreen.GUIName))
            {
                AlbumScreen albumScreen = activeGUIs[AlbumScreen.GUIName].GetComponent<AlbumScreen>();
                // Within the album, the first press closes the card details if they are open, and
                // a second press navigates back.
                if(albumScreen.cardDetailsArea.activeInHierarchy)
                {
                    albumScreen.CloseDetails();
                }
                else
                {
                    lordUIManager.ExecuteTransition("back");
                }
                
                return;
            }

            // BoosterPackDetailsScreen
            if(activeGUIs.ContainsKey("BoosterPackDetailsScreen"))
            {
                lordUIManager.DeactivateGUI("BoosterPackDetailsScreen");
                return;
            }
                
            // Prize screen
            if(activeGUIs.ContainsKey(PrizeScreen.GUIName))
            {
                PrizeScreen prizeScreen = activeGUIs[PrizeScreen.GUIName].GetComponent<PrizeScreen>();
				prizeScreen.Close();
                return;
            }

            if(activeGUIs.ContainsKey("PlayerRewardPopup"))
            {
                PlayerRewardPopup playerRewardPopup = activeGUIs["PlayerRewardPopup"].GetComponent<PlayerRewardPopup>();
                playerRewardPopup.Close();
                return;
            }

            // NotEnoughCurrency screen
            if(activeGUIs.ContainsKey("NotEnoughCurrency"))
            {
                lordUIManager.DeactivateGUI("NotEnoughCurrency");
                return;
            }
                
            // ShopConfirmPopup
            if(activeGUIs.ContainsKey("ShopConfirmPopup"))
            {
                lordUIManager.DeactivateGUI("ShopConfirmPopup");
                return;
            }	
                
            // BallSelectorPopup
            if(activeGUIs.ContainsKey(BallSelectorPopup.GUIName))
            {
                lordUIManager.DeactivateGUI(BallSelectorPopup.GUIName);
                return;
            }

            if (activeGUIs.ContainsKey("RecoverConfirmPopup"))
            {
                lordUIManager.DeactivateGUI("RecoverConfirmPopup");
                return;
            }
            
            if(activeGUIs.ContainsKey("MiniGameResultScreen"))
            {
                MiniGameResultScreen miniGameResultScreen = 
                    activeGUIs["MiniGameResultScreen"].GetComponent<MiniGameResultScreen>();
                // The mini-game result screen returns to the main menu only when it reports it can
                // close. Otherwise the key is still consumed and nothing happens.
                if(miniGameResultScreen.CanBeClosed())
                {
                    miniGameResultScreen.BackToMainMenu();                    
                }
                return;
            }
            
            if(activeGUIs.ContainsKey(HowToPlayScreen.GUIName))
            {
                HowToPlayScreen howToPlayScreen = activeGUIs[HowToPlayScreen.GUIName].GetComponent<HowToPlayScreen>();
                howToPlayScreen.CloseScreen();
                return;
            }

            if (activeGUIs.ContainsKey(FiltersScreen.GUIName))
            {
                lordUIManager.DeactivateGUI(FiltersScreen.GUIName);
                return;
            }

            // The emblem and kit editors are closed through their own OnClose rather than
            // DeactivateGUI, so their close logic runs.
            if (activeGUIs.ContainsKey(EmblemEditor.GUIName))
            {
                lordUIManager.GetActiveGUI(EmblemEditor.GUIName).GetComponent<EmblemEditor>().OnClose();
                return;
            }

            if (activeGUIs.ContainsKey(KitEditorScreen.GUIName))
            {
                lordUIManager.GetActiveGUI(KitEditorScreen.GUIName).GetComponent<KitEditorScreen>().OnClose();
                return;
            }

            if(activeGUIs.ContainsKey("LevelUpPopup"))
            {
                lordUIManager.DeactivateGUI("LevelUpPopup");
                return;
            }
            
            if(activeGUIs.ContainsKey("XPBoostPopup"))
            {
                lordUIManager.DeactivateGUI("XPBoostPopup");
                return;
            }

            // Back button
            if(transitionManager.HasTransition(transitionManager.CurrentState, "back"))
            {
                if (activeGUIs.ContainsKey(PauseScreen.GUIName))
                {
                    PauseScreen pauseScreen = lordUIManager.GetActiveGUI(PauseScreen.GUIName).GetComponent<PauseScreen>();
                    if (pauseScreen.TryToClosePanels())
                    {
                        return;
                    }
                    
					MonoBehaviorSingleton<MatchManager>.Instance.SetPause(false);
                }
                else if(activeGUIs.ContainsKey(ScoutingScreen.GUIName))
                {
                    ScoutingScreen scoutingScreen = lordUIManager.GetActiveGUI(ScoutingScreen.GUIName).GetComponent<ScoutingScreen>();
                    if(scoutingScreen.DisableBackButton)
                    {
                        return;
                    }
                }
                lordUIManager.ExecuteTransition("back");
            }
            else if(activeGUIs.ContainsKey(HudScreen.GUIName) && MonoBehaviorSingleton<MatchManager>.IsAvailable())
            {
                bool isPreKickOff = MonoBehaviorSingleton<MatchManager>.Instance.currentStateType == MatchStateType.PreKickOff;
                bool isTutorial = MonoBehaviorSingleton<MatchManager>.Instance.currentStateType == MatchStateType.Tutorial;
                // The goal shot animation, which PreKickOff occurs and we don't want it to pause.
                bool isCelebrating = MonoBehaviorSingleton<Scoreboard>.Instance.IsTimeOver() && 
                    MonoBehaviorSingleton<MatchManager>.Instance.currentStateType == MatchStateType.Celebration;
                if(!isPreKickOff && !isTutorial && !isCelebrating)
                {
					MonoBehaviorSingleton<MatchManager>.Instance.SetPause(true);
                    lordUIManager.ExecuteTransition("pausescreen");
                }
            }
            else if (transitionManager.CurrentState.ToLower() == "mainmenu")
            {
                string title = LordUILocalization.Instance.GetText("Common", "ExitTitle", "Exit Game");
                string description = LordUILocalization.Instance.GetText("Common", "ExitDescription", "Are you sure?");

                LordUIMsgBoxManager.Instance.ShowPopup(
                    "ConfirmPopup", description, title, null, OnExitPopupClosed, null, true);
                return;
            }
            else
            {
                // First check if the current state has a previous state
                string lastStateName = transitionManager.GetLastStateName();
                if (lastStateName != null)
                {
                    lordUIManager.ExecuteTransition(lastStateName);
                }
                else
                {
                    lordUIManager.ExecuteTransition("mainmenu");
                }
            }
        }            
    }

    private void OnExitPopupClosed(LordUIMsgBox popup, MsgBoxResult result)
    {
        // Only a Yes answer quits. Any other result just leaves the popup closed and the game
        // running.
        if (result == MsgBoxResult.Yes)
        {
            // Quit the application
            Application.Quit();
        }
    }


    /// <summary>
    /// Shows the rate us popup if conditions are met.
    /// </summary>
    /// <returns><c>true</c>, if rate us was shown, <c>false</c> if show conditions did not happen.</returns>
    public bool ShowRateUsPopupIfNecessary(bool checkSessionNumber = true)
    {
        // A non-zero "do not remind me" flag blocks the popup before any counter changes.
        bool doNotRemindUser = PlayerPrefs.GetInt("RateUsDoNotRemindMe", 0) != 0;
        if (doNotRemindUser)
        {
            Debug.Log("[RateUs] Do not show. User set do not remind me");
            return false;
        }
            
        // The session counter is incremented on every call past the first gate, even when later
        // gates reject. With checkSessionNumber true, the first call reads 0, stores 1 and is
        // rejected, and the sixteenth call reads 15 and passes.
        int timesOpened = PlayerPrefs.GetInt("RateUsCheckNum", 0);
        PlayerPrefs.SetInt("RateUsCheckNum", timesOpened + 1);

        if (checkSessionNumber)
        {
            // session based oportunity
            if (timesOpened < 15)
            {
                Debug.Log("[RateUs] Do not show. Session is minor than 15");
                return false;
            }
        }

        // days based oportunity
        int lastDayOfOportunity = PlayerPrefs.GetInt("RateUsLastCheckDate", 0);
        // The stored value is whole seconds since a fixed reference date, turned back into a date
        // at 10,000,000 ticks per second. An unset key yields the reference date itself, so the
        // day gate passes.
        System.DateTime lastCheckDate = new System.DateTime(2017,1,1).AddTicks(lastDayOfOportunity * 10000000L);
        // The value is in hours. 96 hours is the four-day gap required between showings.
        double msFromLastDay = (System.DateTime.Now - lastCheckDate).TotalHours;
        bool karmaDays = msFromLastDay >= 96;
        if (!karmaDays)
        {
            Debug.Log("[RateUs] Do not show. Last show less than 4 days ago");
            return false;
        }

        // update last oportunity check date
        lastCheckDate = System.DateTime.Now;
        long checkDate = lastCheckDate.Ticks;
        // The check date is updated before the popup is shown, so even if the user dismisses it,
        // the next showing needs another 96 hours. The tick difference divided by 10,000,000 gives
        // whole seconds.
        lastDayOfOportunity = (int)((checkDate - new System.DateTime(2017,1,1).Ticks)/10000000);   // compute seconds since 2017
        PlayerPrefs.SetInt("RateUsLastCheckDate", lastDayOfOportunity);
        Debug.LogFormat("[RateUs] LastCheckDate: {0}", lastDayOfOportunity);

        // Show the RateUs popup
        RateUsPopup p = (RateUsPopup)LordUIMsgBoxManager.Instance.ShowPopup("RateUsPopup");
        int showCount = PlayerPrefs.GetInt("RateUsShowCount", 0);
        // The do-not-remind option stays hidden on the first showing (count 0) and appears from
        // the second showing onward.
        p.SetDoNotRemindMeVisibility(showCount > 0);
        PlayerPrefs.SetInt("RateUsShowCount", showCount + 1);

        return true;
    }

    /// <summary>
    /// Reachability is sampled about every 2 unscaled seconds, and the timer is reset to zero on
    /// each sample. Losing the connection only updates the baseline. Any change to a reachable
    /// state reloads the whole game.
    /// </summary>
    private void CheckForInternetConnectionChange()
    {
    	// Perform checking once every TIME_TO_CHECK_INTERNET seconds
		timerToCheckInternet += Time.unscaledDeltaTime;
		if (timerToCheckInternet >= TIME_TO_CHECK_INTERNET)
		{
			timerToCheckInternet = 0.0f; 
			// Perform check
			NetworkReachability currentState = Application.internetReachability;
			if (currentState != lastNetworkState)
			{
				lastNetworkState = currentState;
				// If state changed
				if (currentState != NetworkReachability.NotReachable) // If a connection was gained
				{
					// Restart game
					ReloadGame();
				}
			}
		}
    }

	/// <summary>
	/// The state is set first so Update stops ticking. The listed singletons are released, every
	/// GameObject not named with the prefix below is destroyed (this component's own object
	/// included unless its name matches), and StarterScene is loaded asynchronously. Unity defers
	/// Destroy to the end of the frame, so this method still runs to completion.
	/// </summary>
	public void ReloadGame ()
	{
		currentState = GameLogicStates.RELOADINGSCENE;
		Singleton<TeamEditorMasterListsLoader>.Release();
		Singleton<GameLoader>.Release();
        Singleton<ShopManager>.Release();
        Singleton<CommandsManager>.Release();
		Singleton<UserDataManager>.Release();
        // Delete all GameObjects
        GameObject [] allObjects = GameObject.FindObjectsOfType<GameObject>();
        for (int i = 0; i < allObjects.Length; i++ )
            if (!allObjects[i].name.StartsWith("UnitySocial-", System.StringComparison.InvariantCulture))
		        GameObject.Destroy(allObjects[i]);
		SceneManager.LoadSceneAsync("StarterScene");
	}

	#region Update State machine

	/// <summary>
	/// Side effects run before the assignment, so the MANAGER case's DeactivateLoadingScreen still
	/// sees the previous loading state. States with no case here, such as MATCH, are only stored.
	/// </summary>
	public void ChangeState(GameLogicStates newState)
	{
        switch(newState)
		{
            case GameLogicStates.FIRST_LOADING:
                MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GameLogic.FIRST_LOADING_SCREEN);
                Singleton<GameLoader>.Instance.StartLoading();
                break;
			case GameLogicStates.LOADING:
                MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(GameLogic.MATCH_LOADING_SCREEN);
				Singleton<GameLoader>.Instance.StartLoading();
				break;
			case GameLogicStates.MANAGER:
                DeactivateLoadingScreen();
				break;
		}
        currentState = newState;
    }

	private void DeactivateLoadingScreen()
	{
        // Hides whichever loading GUI matches the current state. Any other state, for example a
        // MANAGER-to-MANAGER change, makes this a no-op.
        if (currentState == GameLogicStates.FIRST_LOADING)
        {
            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GameLogic.FIRST_LOADING_SCREEN);
        }
        else if (currentState == GameLogicStates.LOADING)
        {
            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GameLogic.MATCH_LOADING_SCREEN);
        }
	}
	#endregion Update State machine

	public void OnApplicationQuit()
	{
		// On quit, user data is saved and the server queue flushed, both with their true flag.
		Singleton<UserDataManager>.Instance.Save(true);
        MonoBehaviorSingleton<GameServer>.Instance.FlushQueue(true);
	}

	/// <summary>
	/// Called on native application focus lost/redeemed. Handles save and load
	/// </summary>
	/// <param name="focus">If set to <c>true</c> focus.</param>
	public void OnApplicationFocus( bool focus )
    {
        // If mobile and status is underactive/background --> Save now, and upload it directly, in case the user kill the App
        if (( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) && ( currentState == GameLogicStates.MANAGER) && !focus )
        {
            // Only on Android or iOS, in MANAGER, and when focus is lost. The save is throttled:
            // losing focus 30 s after the last save skips it, while 61 s later saves. The absolute
            // value makes a clock moved backwards also count by size.
            var currentDate = System.DateTime.UtcNow;
            double differenceFromLastSave = (currentDate - lastSaveTime).TotalSeconds;
            if (System.Math.Abs(differenceFromLastSave) > MIN_QUIT_SAVE_INTERVAL)
            {
                Singleton<UserDataManager>.Instance.Save(true);
                MonoBehaviorSingleton<GameServer>.Instance.FlushQueue(true);

                lastSaveTime = System.DateTime.UtcNow;
            }
        }
    }

	public void StartMatch()
	{
        // The HUD transition and MATCH state are set before the match scene is requested with
        // argument 0.
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("hud");
		ChangeState(GameLogicStates.MATCH);
		MonoBehaviorSingleton<SceneLoader>.Instance.ToMatchScene(0);
	}

	public void LoadMatchScene(MatchModeType matchType)
	{
		// Every mode first stops music and restores a time scale of 1. ClassicPenaltiesShootout
		// and any mode without a case do nothing else.
		MonoBehaviorSingleton<AudioManager>.Instance.StopMusic();
        Time.timeScale = 1.0f;

		switch(matchType)
		{
			case MatchModeType.TutorialAction:
				// Most modes prepare StartMatchInfo and pass StartMatch as the completion
				// callback. The goalkeeper challenge sets its info synchronously and starts the
				// match immediately.
				StartMatchInfo.SetTutorialInfo ( new InitializationDone(() => {StartMatch();}) );
				break;
			case MatchModeType.TutorialFinalMatch:
				StartMatchInfo.SetTutorialFinalMatch( new InitializationDone(StartMatch) );
				break;
			case MatchModeType.ClassicPenaltiesShootout:
				break;
			case MatchModeType.ShooterPenaltyChallenge:
				StartMatchInfo.SetShooterPenaltyChallengeInfo ( new InitializationDone(() => {StartMatch();}) );
				break;
			case MatchModeType.GoalkeeperPenaltyChallenge:
				StartMatchInfo.SetGoalkeeperPenaltyInfo();
				StartMatch();
				break;
			case MatchModeType.Classic7vs7:
				StartMatchInfo.SetMatchEventChallenge ( new InitializationDone(StartMatch) );
				break;
		}
	}

	public void LoadManagerScene()
	{
		MonoBehaviorSingleton<AudioManager>.Instance.StopMusic();
		// The match loading screen covers the scene switch. Once ToManagerScene completes, the
		// callback hides it, opens the main menu and stores MANAGER directly, bypassing
		// ChangeState.
		MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(MATCH_LOADING_SCREEN);
        Time.timeScale = 1.0f;

        MonoBehaviorSingleton<SceneLoader>.Instance.ToManagerScene(()=>
            {
                MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(MATCH_LOADING_SCREEN);
                MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("mainmenu");
                currentState = GameLogicStates.MANAGER;
            });
    }

    public void LoadManagerSceneWithMissionsScreen()
    {
        // Unlike LoadManagerScene, this stops all sounds and resets the scoreboard before loading.
        // The completion callback is the same main-menu transition.
        MonoBehaviorSingleton<AudioManager>.Instance.StopAllSounds();
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(MATCH_LOADING_SCREEN);
        Time.timeScale = 1.0f;

        MonoBehaviorSingleton<Scoreboard>.Instance.Reset();

        MonoBehaviorSingleton<SceneLoader>.Instance.ToManagerScene(()=>
        {
            MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(MATCH_LOADING_SCREEN);
            MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("mainmenu");
            currentState = GameLogicStates.MANAGER;
        });
    }

    #region DebugGUI

    /// <summary>
    /// Opens the cheat screen matching the first active screen in this order. From the HUD, a cheat
    /// screen opens only in the two tutorial modes.
    /// </summary>
    private void OpenCheatsScreen()
    {
        if (Cheats.IsCheatsOn())
        {
            LordUIManager lordUIManager = MonoBehaviorSingleton<LordUIManager>.Instance;
            if (lordUIManager.IsActive(TeamScreen.GUIName))
            {
                lordUIManager.ActivateGUI(CheatsTeamScreen.GUIName);
            }
            else if (lordUIManager.IsActive(EmblemEditor.GUIName))
            {
                lordUIManager.ActivateGUI(CheatsEmblemEditor.GUIName);
            }
            else if (lordUIManager.IsActive(CupsScreen.GUIName))
            {
                lordUIManager.ActivateGUI(CheatsCupsScreen.GUIName);
            }
            else if (lordUIManager.IsActive(FixtureScreen.GUIName))
            {
                lordUIManager.ActivateGUI(CheatsFixtureScreen.GUIName);
            }
            else if (lordUIManager.IsActive(SelectBallScreen.GUIName))
            {
                lordUIManager.ActivateGUI(CheatsSelectBallScreen.GUIName);
            }
            else if (lordUIManager.IsActive(HudScreen.GUIName))
            {
                if (StartMatchInfo.gameModeType == MatchModeType.TutorialAction ||
                    StartMatchInfo.gameModeType == MatchModeType.TutorialFinalMatch)
                {
                    lordUIManager.ActivateGUI(CheatsTutorialScreen.GUIName);
                }
            }
            else if (lordUIManager.IsActive(MainMenuScreen.GUIName))
            {
                lordUIManager.ActivateGUI(CheatsMainMenuScreen.GUIName);
            }
        }
    }
    
    public void OnGUI()
    {
	    // With cheats on, GUI coordinates are scaled from a 750×1335 reference. On a 1500×2670
	    // screen the scale is 2 on each axis.
	    if (Cheats.IsCheatsOn())
	    {			
			int width = 750;
			int height = 1335;
			
			Vector3 scale = new Vector3();
            
		    // Compute a scale based on the size of the screen.
		    scale.x = (float)Screen.width / width;
		    scale.y = (float)Screen.height / height;
		    scale.z = 1;
		    GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, scale);           
		    
			// An invisible button, at least 100 units tall, sits at the top of the right quarter
			// (x 562.5, width 187.5). On the HUD it moves to x 187.5 with width 412.5. Tapping it
			// opens the cheat screen.
			float x= width*0.75f;
			float maxWidth= width* 0.25f;
			
			if(MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(HudScreen.GUIName))
			{
				x = width*0.25f;
				maxWidth = width*0.55f;
			}

			GUILayout.BeginArea(new Rect(x, 0, maxWidth, height));
			if (GUILayout.Button("",GUIStyle.none, GUILayout.MinHeight(100)))
			{
				OpenCheatsScreen();
			}
			GUILayout.EndArea();
		}
        
	    // The matrix is reset so the overlay below is laid out in unscaled screen pixels.
	    GUI.matrix = Matrix4x4.identity;
	    

        if (onGuiBackground == null)
        {
            // A 2×2 texture filled with opaque gray, created once and stretched to fill the
            // screen.
            onGuiBackground = new Texture2D(2, 2);
            Color32 backgroundColor = new Color32(80, 80, 80, 255);
            onGuiBackground.SetPixel(0, 0, backgroundColor);
            onGuiBackground.SetPixel(0, 1, backgroundColor);
            onGuiBackground.SetPixel(1, 0, backgroundColor);
            onGuiBackground.SetPixel(1, 1, backgroundColor);
            onGuiBackground.Apply();
        }

        float scaleValue = 1.0f;
		if (onGuiState != OnGuiState.None)
		{
		    // If onGuiState is not set to none, draw a background
			float xScale = 1024.0f / Screen.width;
			float yScale = 768.0f / Screen.height;

			scaleValue = Mathf.Min(xScale, yScale);

            GUIUtility.ScaleAroundPivot(Vector2.one/scaleValue, Vector2.zero);
			GUI.DrawTexture(new Rect(0, 0, Screen.width*scaleValue, Screen.height*scaleValue), onGuiBackground, ScaleMode.StretchToFill);
		}

		if (onGuiState == OnGuiState.WaitingNewUser)
		{
			GUILayout.BeginArea(new Rect(0, 0, Screen.width*scaleValue, Screen.height*scaleValue));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal(GUILayout.Width(Screen.width*scaleValue));
			GUILayout.FlexibleSpace();
			GUILayout.Label("Editor social Id");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

            GUILayout.Space(30);

			GUILayout.BeginHorizontal(GUILayout.Width(Screen.width*scaleValue));
			GUILayout.FlexibleSpace();
			// TextField returns the edited text, so it is written back to the field to keep the
			// input across calls.
			newEditorSocialId = GUILayout.TextField(newEditorSocialId, GUILayout.Width(400));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
            GUILayout.Space(30);

            if ( Application.isEditor ) {
                GUILayout.BeginHorizontal(GUILayout.Width(Screen.width*scaleValue));
                GUILayout.FlexibleSpace();
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(30);
            }



			GUILayout.BeginHorizontal(GUILayout.Width(Screen.width*scaleValue));
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Continue", GUILayout.Width(200), GUILayout.Height(100)))
			{
				// A non-empty id is registered for the Editor platform, and an empty one clears
				// the id with platform None. Both are saved, the overlay is hidden, and first
				// loading begins.
				if (!string.IsNullOrEmpty(newEditorSocialId))
				{
					Singleton<SocialPlatformManager>.Instance.SetSocialId(newEditorSocialId, newEditorSocialId, false, SocialPlatformType.Editor);
					Singleton<SocialPlatformManager>.Instance.SaveEditorSocialId();
					
				}
				else
				{
					Singleton<SocialPlatformManager>.Instance.SetSocialId(string.Empty, string.Empty, true, SocialPlatformType.None);
					Singleton<SocialPlatformManager>.Instance.SaveEditorSocialId();
				}   
				onGuiState = OnGuiState.None;
				ChangeState(GameLogicStates.FIRST_LOADING);
			}

			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
        }
	}
	#endregion DebugGUI
}
