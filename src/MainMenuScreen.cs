/*
 * Runs the main menu screen. On first init it lays out the bottom bar, takes booster pack slot
 * objects from a pool, fills them from the user's saved slot data and wires the button handlers.
 * While the screen is enabled, game events for slot unlock, slot open and level up update the slot
 * views and the lock state of the training and scouting buttons. Opening a slot moves the later
 * slots' active and ready-to-open marks down by one, saves, rebuilds the slot views and queues a
 * booster reward. Each frame, Update refreshes the user label, waits for emblem generation, and
 * jumps to the events screen after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MainMenuScreen : ScreenWithLoading {

    /// <summary>
    /// Key that CloseScreen uses to look up this screen's active GUI in the UI manager.
    /// </summary>
    public static string GUIName = "MainMenu";
    /// <summary>
    /// Last name and id written to userText; Update compares against these so the label is rebuilt
    /// only when either value changes.
    /// </summary>
    private	string	        lastUserName        = string.Empty;
    private long            lastUserId          = -1;
    public	Text	        userText            = null;    
    public  Transform       boosterPackSlotsParent;
    public  GameObject      boosterPackSlotPrefab;

    private UserData userData;
    /// <summary>
    /// Slot views in index order, so an index here matches userData.boosterPackSlots and the
    /// slotIndex carried by slot events.
    /// </summary>
    private List<BoosterPackSlot> slotsList = new List<BoosterPackSlot>();

    public  LordUITransitionPro transition;
    public  LordUIButton    playButton;
    public  LordUIButton    multiplayerButton;
    public  LordUIButton    teamButton;
    public  LordUILayout    bottomLayout;
    public	LordUILayout	trainingLayout;
    public	Image			trainingButtonImage;
    public	LordUILayout	scoutingLayout;
    public	Image			scoutingButtonImage;
    public	Material		whiteAndBlackMaterial;

    /// <summary>
    /// Set by OnPlayClick when tournament emblems are not ready yet; Update polls the cache and
    /// shows the fixture once they are generated.
    /// </summary>
    private bool waitingEmblemGeneration = false;

    /// <summary>
    /// Makes InitCommon run its body once per instance, so pooled slots and button listeners are
    /// not added twice; nothing here resets it.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Counts Update frames since OnEnable while the current event has been updated this session;
    /// the transition fires when it reaches 2.
    /// </summary>
    int frameNum = 0;

    void OnEnable()
    {
        // All three listeners share the "MainMenu" tag, and OnDisable removes them with the same
        // names and tag.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener( "EvnBoosterPackSlotUnlock", new OnGameEvent( OnBoosterPackUnlock ), "MainMenu" );
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener( "EvnBoosterPackSlotOpen", new OnGameEvent( OnBoosterPackOpened ), "MainMenu" );
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener( "EvnUserLevelUp", new OnGameEvent( OnUserLevelUp ), "MainMenu" );

        frameNum = 0;
    }

    void OnDisable()
    {
        // Skips removal when the dispatcher singleton is not available, so disabling the screen
        // does not touch a missing dispatcher.
        if ( MonoBehaviorSingleton<GameEventDispatcher>.IsAvailable() )
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener( "EvnBoosterPackSlotUnlock", new OnGameEvent( OnBoosterPackUnlock ), "MainMenu" );
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener( "EvnBoosterPackSlotOpen", new OnGameEvent( OnBoosterPackOpened ), "MainMenu" );
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener( "EvnUserLevelUp", new OnGameEvent( OnUserLevelUp ), "MainMenu" );
        }
    }

    public static void CloseScreen()
    {
        LordUI aGui = MonoBehaviorSingleton< LordUIManager >.Instance.GetActiveGUI( GUIName );
        if ( aGui != null )
        {
            // Set before deactivating so OnAboutToBeHidden empties the slots and returns them to
            // the pool instead of keeping them.
            aGui.DestroyOnHide = true;
            MonoBehaviorSingleton< LordUIManager >.Instance.DeactivateGUI( GUIName );
        }
    }

    protected override void InitCommon()
    {
        if ( initialized )
            return;

        initialized = true;

		base.InitCommon();

		// Picks the bottom bar layout by device type.
		if( GameConstants.IsIPhoneX() == true )
			bottomLayout.LoadFromLayout( "IphoneX" );
		else
			bottomLayout.LoadFromLayout( "Others" );

        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI( "FlyingObjectsGUI" );

        ChallengesAndMissionsButtons.ShowFullBar();
		
		// Start announcements show only after the UI tutorial and only if the current event was
		// not updated this session; in that case Update opens the events screen instead.
		if ( !MonoBehaviorSingleton<EventChallengeManager>.Instance.IsCurrentEventUpdatedThisSession() && UserDataManager.Instance.UserData.uiTutorialDone )
		{
			StartAnnouncementsManager.Instance.ShowStartAnnuncements();
		}

        userData = UserDataManager.Instance.UserData;

        // Pool is keyed by the prefab name, and MAX_BOOSTER_PACK_SLOTS views are taken whatever
        // the number of slots in the saved data.
        Pool packSlotPool = MonoBehaviorSingleton< PoolManager>.Instance.GetPool(boosterPackSlotPrefab.name);
        for ( int i = 0; i < UserData.MAX_BOOSTER_PACK_SLOTS; ++i )
        {
            BoosterPackSlot packSlot =  packSlotPool.Retrieve().GetComponent<BoosterPackSlot>();
            packSlot.transform.SetParent(boosterPackSlotsParent);
            // Scale is reset after reparenting the pooled object.
            packSlot.transform.localScale = Vector3.one;
            slotsList.Add(packSlot);
        }

        // Needs userData (set above) and the filled slotsList.
        FillSlots();
        MonoBehaviorSingleton< AudioManager >.Instance.StopAllSounds();

        // init buttons
        playButton.onClick.AddListener( OnPlayClick );
        multiplayerButton.onClick.AddListener( OnMultiplayerClick );
        teamButton.onClick.AddListener( OnTeamButtonClick );

        SetTrainingButtonLockState();
        SetScoutingButtonLockState();
    }

    private void OnUserLevelUp (object sender, GameEvent e)
    {
        SetTrainingButtonLockState();
        SetScoutingButtonLockState();
    }

    void SetTrainingButtonLockState()
    {
        // A locked room gets the grayscale material and the "Locked" layout. Once unlocked, the
        // material is cleared and the layout is "NormalNew" until the first-visit flag in
        // LocalStorage becomes non-zero; a missing key reads as 0.
        if( !UserUnlocksData.Instance.IsTrainingRoomUnlocked() )
        {
            trainingLayout.LoadFromLayout( "Locked" );
            trainingButtonImage.material = whiteAndBlackMaterial;
            return;
        }

		trainingButtonImage.material = null;

		if ( LocalStorage.Instance.GetInt( "TrainingFirstVisit", 0 ) == 0 )
		{
			trainingLayout.LoadFromLayout( "NormalNew" );
			return;
		}

		trainingLayout.LoadFromLayout( "Normal" );
    }

    void SetScoutingButtonLockState()
    {
        if( !UserUnlocksData.Instance.IsScoutingRoomUnlocked() )
        {
            scoutingLayout.LoadFromLayout( "Locked" );
            scoutingButtonImage.material = whiteAndBlackMaterial;
            return;
        }

        scoutingButtonImage.material = null;

        if ( LocalStorage.Instance.GetInt( "ScoutingFirstVisit", 0 ) == 0 )
        {
            scoutingLayout.LoadFromLayout( "NormalNew" );
            return;
        }

        scoutingLayout.LoadFromLayout( "Normal" );
    }

    protected override void OnAboutToBeHidden()
    {
        // A plain hide keeps the slots; only a destroying hide empties them, returns each to its
        // pool and clears the list.
        if (!this.lordUI.DestroyOnHide)
        {
            return;
        }

        for ( int i = 0; i < slotsList.Count; ++i )
        {
            slotsList[i].SetSlotEmpty();
            slotsList[i].GetComponent<PoolGameObject>().Return();
        }
        slotsList.Clear();
    }

    void FillSlots ()
    {
        // Sets at most as many slots as exist in both lists. For example, 3 saved packs and 4
        // views set views 0–2, leave view 3 as it was, then all 4 play their transition.
        for (int i = 0; i < userData.boosterPackSlots.Count; ++i )
        {
            if ( i >= slotsList.Count)
            {
                break;
            }

            slotsList[i].SetPack(userData.boosterPackSlots[i], i);
        }

        for (int i = 0; i < slotsList.Count; ++i )
        {
            slotsList[i].PlayTransition();
        }
    }

    void FreeAllSlots ()
    {
        for (int i = 0; i < slotsList.Count; ++i )
        {
            slotsList[i].SetSlotEmpty();
        }
    }

    void OnBoosterPackUnlock(object sender, GameEvent e)
    {
        // The event's slotIndex is used directly as the index into slotsList.
        EvnBoosterPackSlotUnlock evn = e as EvnBoosterPackSlotUnlock;
        slotsList[evn.slotIndex].ChangeState( BoosterPackSlotState.ACTIVE );
    }

    void OnBoosterPackOpened(object sender, GameEvent e)
    {
        EvnBoosterPackSlotOpen evn = e as EvnBoosterPackSlotOpen;

        int slotIndex = evn.slotIndex;

        // The pack type is read before OnOpenSlot and RefreshSlots change the data, so the reward
        // matches the slot that was opened.
        BoosterPackType boosterPackType = slotsList[slotIndex].BoosterPackType;

        userData.OnOpenSlot( slotIndex );

        // Shifts the slots after the opened one down by one. For example, with 4 slots, opening
        // slot 1 while slotActive is 3: at i=2 a ready-to-open mark moves to 1, and at i=3
        // slotActive becomes 2. Opening the last slot has nothing to shift and does not save here.
        if (slotIndex != UserData.MAX_BOOSTER_PACK_SLOTS - 1)
        {
            //update the ready to open if the slot is ready
            for (int i = slotIndex + 1; i < UserData.MAX_BOOSTER_PACK_SLOTS; i++)
            {
                //check closed slots
                if (i == userData.slotActive)
                {
                    userData.slotActive--;
                }
                else if (userData.IsSlotReadyToOpen(i))
                {
                    userData.RemoveSlotReadyToOpen(i);
                    userData.AddSlotReadyToOpen(i - 1);
                }
            }
        
            UserDataManager.Instance.Save();
        }

        // Empties every view and refills it from the updated data.
        RefreshSlots();

        bool mustOpenFixedBooster = false;
        // During the booster pack tutorial's WAITING_OPENING step, a fixed Initial pack is opened
        // with the team1 player ids instead of adding the slot's pack as a reward.
        if ( MonoBehaviorSingleton<TutorialManager>.Instance.IsActive()
            && ( MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() == TutorialType.UI_BOOSTER_PACK ) )
        {
            TutorialBoosterPack tutorial = (TutorialBoosterPack)MonoBehaviorSingleton<TutorialManager>.Instance.GetCurrentStep();
            if ( tutorial.CurrentStep == TutorialBoosterPack.Step.WAITING_OPENING )
            {
                MonoBehaviorSingleton< BoosterPackManager >.Instance.OpenFixedBoosterPack( userData.team1PlayerIds, BoosterPackType.Initial );
                mustOpenFixedBooster = true;
            }
        }

        if ( !mustOpenFixedBooster )
            RewardsDataManager.Instance.AddBoosterPack( boosterPackType );

        // Show messege
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI( BoosterPackScreen.GUIName );
    }

    protected override void Update()
    {
        if ( UserDataManager.Instance.UserData != null )
        {
            // Reads UserDataManager each frame rather than the cached userData field, so a changed
            // user object is picked up too.
            if ( ( UserDataManager.Instance.UserData.userName != lastUserName ) || ( UserDataManager.Instance.UserData.userId != lastUserId ) )
            {
                lastUserName = UserDataManager.Instance.UserData.userName;
                lastUserId = UserDataManager.Instance.UserData.userId;

                if ( userText != null )
                {
                    userText.text = "Name : " + UserDataManager.Instance.UserData.userName + '\n'
                        + "Id: " + UserDataManager.Instance.UserData.userId;
                }
            }
        }

        // Completes a Play click that had to wait for emblem generation.
        if ( waitingEmblemGeneration && MonoBehaviorSingleton< EmblemCache>.Instance.EmblemsWereGenerated() )
        {
            Debug.LogFormat("End emblem generation. frm: {0}", Time.frameCount);
            waitingEmblemGeneration = false;
            FixtureScreen.ShowWithTransition();
        }

		if ( MonoBehaviorSingleton<EventChallengeManager>.Instance.IsCurrentEventUpdatedThisSession() )
		{
            ++frameNum;

			// Equality makes this fire once per enable, because frameNum keeps counting past 2,
			// and it waits a frame before the transition.
			if ( frameNum == 2 )
			{
				EventsScreen.showTransition = false;
				MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition( "EventsScreen" );
			}
		}

        base.Update();
    }

    public void RefreshSlots()
    {
        FreeAllSlots();
        FillSlots();
    }

    public void ShowWithTransition()
    {
        // Undoes Hide: it re-enables the play and multiplayer buttons, restarts the intro
        // transition and replays every slot's transition.
        transition.gameObject.SetActive( true );
        playButton.enabled = true;
        multiplayerButton.enabled = true;

        transition.Reset();
        transition.StartIntroTransition();

        for (int i = 0; i < slotsList.Count; ++i )
        {
            slotsList[i].PlayTransition();
        }
    }

    public void Hide()
    {
        transition.gameObject.SetActive( true );
        // The transition is set to its intro start frame and stopped, so a later
        // ShowWithTransition plays it from the beginning.
        transition.SetIntroInitialFrame();
        transition.StopTransition();
        playButton.enabled = false;
        multiplayerButton.enabled = false;

        for (int i = 0; i < slotsList.Count; ++i )
        {
            slotsList[i].Hide();
        }
    }

    void OnPlayClick()
    {
        // With a tournament in progress and the cup fixture flag set, the tournament info is set
        // and emblems are generated. The fixture shows now if they are ready, or from Update once
        // they are. Otherwise the cup screen opens, focused on the last played cup when there is
        // one.
        if ( userData.showCupFixture && userData.currentTournamentPlayedIndex != -1 )
        {
            StartMatchInfo.SetTournamentInfo( MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries[ userData.currentTournamentPlayedIndex ] );

            EmblemCache.Instance.GenerateTournamentEmblems();

            if ( MonoBehaviorSingleton<EmblemCache>.Instance.EmblemsWereGenerated() )
            {
                FixtureScreen.ShowWithTransition();
            }
            else
            {
                waitingEmblemGeneration = true;
            }
        }
        else
        {
            if ( userData.currentTournamentPlayedIndex != -1 )
                CupsScreen.showLastPlayed = true;

            MonoBehaviorSingleton< LordUIManager >.Instance.ExecuteTransition( "cupscreen" );
        }
    }

    public void OnTrainingRoomClick()
    {
        MonoBehaviorSingleton< AudioManager >.Instance.PlaySound( "uiClick" );
        
        // A locked room plays the click sound and shows a localized popup instead of navigating.
        if( UserUnlocksData.Instance.IsTrainingRoomUnlocked() )
        {
            MonoBehaviorSingleton< LordUIManager >.Instance.ExecuteTransition( "trainingscreen" );
        }
        else
        {
            // show alert to unlock training room
            string title = LordUILocalization.Instance.GetText( "TrainingScreen", "Title", "SCOUTING" );
            string msg = LordUILocalization.Instance.GetText( "TrainingScreen", "LockMessage", string.Empty );

            LordUIMsgBoxManager.Instance.ShowPopup( "MessagePopup", msg, title );
        }
    }

	
	public void OnScoutingRoomClick()
    {
        MonoBehaviorSingleton< AudioManager >.Instance.PlaySound( "uiClick" );
        
        // Same flow as the training room, using the scouting unlock check and texts.
        if( UserUnlocksData.Instance.IsScoutingRoomUnlocked() )
        {
            MonoBehaviorSingleton< LordUIManager >.Instance.ExecuteTransition( "scoutingscreen" );
        }
        else
        {
            // show alert to unlock scouting room
            string title = LordUILocalization.Instance.GetText( "ScoutingScreen", "Title", "SCOUTING" );
            string msg = LordUILocalization.Instance.GetText( "ScoutingScreen", "LockMessage", string.Empty );

            LordUIMsgBoxManager.Instance.ShowPopup( "MessagePopup", msg, title );
        }
    }

    private void OnMultiplayerClick()
    {
        // This handler always shows the level-requirement popup and never starts a match.
        string title = LordUILocalization.Instance.GetText( "MultiplayerMatch", "MMRequireLevelTitle", "Level requirement" );
        string msg = LordUILocalization.Instance.GetText( "MultiplayerMatch", "MMRequireLevelNotification", "You need to reach level 2 to play against other players" );

        LordUIMsgBoxManager.Instance.ShowPopup( "MessagePopup", msg, title );
    }

    public GameObject GetBoosterSlot( int index )
    {
        // An out-of-range index falls back to the first slot.
        if ( index < slotsList.Count )
            return slotsList[index].gameObject;

        return slotsList[0].gameObject;
    }

    public void OnTeamButtonClick()
    {
        // Opens the team screen with a TeamScreenParams built from true.
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition( "teamscreen", new TeamScreenParams( true ) );
    }
}
