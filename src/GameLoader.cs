/*
 * Runs game startup as a step machine: each call to Update runs the handler for the current
 * GameLoaderStep, and handlers move loaderStep on either at once or, for asynchronous work, by
 * parking on a wait step that a callback later advances. The steps cover social login on mobile,
 * server time, master list versions and a one-by-one chain of catalog reads, user creation and
 * social sync, store setup, the emblem, the starting roster, shirt textures, the ball, startup
 * gifts and the scene switch. Moves such as += 1 and += 2 depend on the declaration order of
 * GameLoaderStep, so reordering that enum changes which steps run. Finished turns true once the
 * last step is reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLoader : Singleton<GameLoader>
{
    /// <summary>
    /// Catalog total given to the downloading bar; it is set when catalog reading starts and
    /// cleared to 0 when the chain reports done.
    /// </summary>
    private int masterlistsToRead;
    /// <summary>
    /// Number of catalog reads requested so far. It is raised before each CheckMasterlistsDownload
    /// call, so the first request gets 1, and OnMasterListRead sees 1 only when that first read
    /// reports back.
    /// </summary>
    private int masterListDownloadedNum;
    /// <summary>
    /// Set when the version read fails; both catalog-read call sites pass it on.
    /// </summary>
    private bool forceLocal;
    private Dictionary<string, MasterListVersionData> masterListVersions;
    private GameLoaderStep loaderStep = GameLoaderStep.LoadAPIs;
    /// <summary>
    /// initializingSocial and authenticatingSocial form a two-phase guard for LoadAPIs: the first
    /// call sets initializingSocial, the next starts authentication and sets authenticatingSocial,
    /// and later calls do nothing while the authentication callback is pending.
    /// </summary>
    private bool initializingSocial;
    private bool authenticatingSocial;
    private GameLoaderStep prevLoaderStep;
    public bool Finished
    {
        // True only on the final step, after the scene switch has reported back.
        get { return loaderStep == GameLoaderStep.LoadingFinished; }
    }

    /// <summary>
    /// Sets the resolution-dependent flow and registers a callback that logs the frame on which the
    /// UI manager finished its late-update init.
    /// </summary>
    protected override void Initialize()
    {
        Singleton<FlowByResolutionManager>.Instance.SetFlow();
        MonoBehaviorSingleton<LordUIManager>.Instance.AddLateUpdateInitCallback(delegate
        {
            Debug.LogFormat("LordUIManager loaded frm: {0}", Time.frameCount);
        });
    }

    private void InitializeGooglePlayServices()
    {
    }

    /// <summary>
    /// Restarts the sequence from the first step. The field initializer already starts there, so
    /// loading also begins on the first Update without this call.
    /// </summary>
    public void StartLoading()
    {
        loaderStep = GameLoaderStep.LoadAPIs;
    }

    /// <summary>
    /// In the editor, social login is skipped by jumping two steps at once. On Android and iOS the
    /// step stays put until SocialAuthentication adds the same two, so both routes land on the same
    /// step.
    /// </summary>
    void LoadAPIs()
    {
        if (Application.isEditor)
        {
            loaderStep += 2;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!initializingSocial)
            {
                InitializeGooglePlayServices();
                initializingSocial = true;
                authenticatingSocial = false;
            }
            else if (!authenticatingSocial)
            {
                authenticatingSocial = true;
                // The callback may arrive on a later frame; until then both flags are set and
                // repeated calls fall through without doing anything.
                Social.Active.localUser.Authenticate(SocialAuthentication);
            }

        }
    }

    /// <summary>
    /// Failure is only logged, and the loader goes on without an authenticated social user.
    /// </summary>
    void SocialAuthentication(bool success)
    {
        if (success)
        {
            Debug.LogFormat(
                "==> Authentication successful Username: {0} ; User ID: {1} ; IsUnderage: {2}",
                Social.Active.localUser.userName,
                Social.Active.localUser.id,
                Social.Active.localUser.underage);
        }
        else
        {
            Debug.Log("Authentication failed");
        }

        loaderStep += 2;
    }

    /// <summary>
    /// Passes the wait step on the next call without doing any work.
    /// </summary>
    void LoadAPIsUpdate()
    {
        loaderStep += 1;
    }


    void UserDataManagerInit()
    {
        // The wait step is set before InitUser is called, so Update idles until the InitUser
        // callback moves one step past it.
        loaderStep = GameLoaderStep.UserDataManagerWait;
        Singleton<UserDataManager>.Instance.InitUser(
            delegate
            {
                loaderStep += 1;
            }
            );
    }

    void ReadMasterListVersions()
    {
        // Reset here and set to the real total when catalog reading begins.
        masterlistsToRead = 0;

        if (MonoBehaviorSingleton<GameServer>.Instance.alwaysDownloadFromServer)
        {
            Debug.Log(
                "[Important] Catalogs are being forced to download from server becase GameServer.alwaysDownloadFromServer is true");
        }

        MonoBehaviorSingleton<GameServer>.Instance.ReadMasterListVersions(ReadMasterListVersionsDone);
        // Update idles on this wait step until ReadMasterListVersionsDone adds one.
        loaderStep = GameLoaderStep.ReadMasterListVersionsWait;
    }

    void ReadMasterListVersionsDone(bool res,Dictionary<string,MasterListVersionData> masterListVersions)
    {
        // A failed read sets forceLocal, which every later catalog read receives. The dictionary
        // is stored as given even when res is false.
        forceLocal = !res;
        this.masterListVersions = masterListVersions;

        loaderStep += 1;
    }

    void ReadMasterListCatalogs()
    {
        // The same figure is handed to the downloading bar as its total.
        masterlistsToRead = 33;
        if (MonoBehaviorSingleton<StarterSceneDownloadingBar>.IsAvailable())
        {
            MonoBehaviorSingleton<StarterSceneDownloadingBar>.Instance.SetTotalNumberOfCatalogsToDownload(masterlistsToRead);
        }

        loaderStep = GameLoaderStep.ReadMasterListCatalogsWait;
        masterListDownloadedNum = 0;

        // Starts the catalog chain. With the counter at 0 the version check is skipped and read 1
        // is requested; each finished read then calls OnMasterListRead again.
        OnMasterListRead();
    }

    /// <summary>
    /// Completion callback for one catalog read: it requests the next read, or finishes the chain
    /// when none remain. Trace: the call from ReadMasterListCatalogs requests read 1; when that
    /// read returns, the counter is 1, so the version check runs before read 2 is requested.
    /// </summary>
    void OnMasterListRead(bool res=true)
    {
        // If a version popup is shown, the chain stops here. Only the Warning popup resumes it,
        // through ContinueReadingMasterLists. Lock and Disable leave the loader on the catalog
        // wait step.
        if (masterListDownloadedNum == 1 && CheckUpdateIsNecessary())
            return;
       
        masterListDownloadedNum++;
        // The method passes itself as the completion callback, so reads run strictly one after
        // another. The result tells whether no catalogs remain.
        bool done = ProjectConfigConstants.CheckMasterlistsDownload(masterListDownloadedNum, masterListVersions,
            forceLocal, OnMasterListRead);
        if (done)
        {
            masterlistsToRead = 0;
            // Listeners are told the catalogs are ready before the step moves past the wait step.
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnMasterListReadFinished());
            loaderStep += 1;
        }
        else
        {
            MonoBehaviorSingleton<GameServer>.Instance.FlushQueue(false);
            if (MonoBehaviorSingleton<StarterSceneDownloadingBar>.IsAvailable())
            {
                MonoBehaviorSingleton<StarterSceneDownloadingBar>.Instance.UpdateNumberOfDownloadedCatalogs();
            }
        }
    }

    /// <summary>
    /// Same body as OnMasterListRead without the version check, so resuming after the Warning popup
    /// cannot show the popup a second time.
    /// </summary>
    void ContinueReadingMasterLists()
    {
        masterListDownloadedNum++;
        bool done = ProjectConfigConstants.CheckMasterlistsDownload(masterListDownloadedNum, masterListVersions, forceLocal, OnMasterListRead);
        if (done)
        {
            masterlistsToRead = 0;
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnMasterListReadFinished());
            loaderStep += 1;
        }
        else
        {
            MonoBehaviorSingleton<GameServer>.Instance.FlushQueue(false);
            if (MonoBehaviorSingleton<StarterSceneDownloadingBar>.IsAvailable())
            {
                MonoBehaviorSingleton<StarterSceneDownloadingBar>.Instance.UpdateNumberOfDownloadedCatalogs();
            }
        }
    }

    void InitAppPrices()
    {
        // Purchasing setup is started but not awaited; the next step runs on the next Update.
        MonoBehaviorSingleton<BeLordIAPPurchaser>.Instance.InitializePurchasing();
        loaderStep += 1;
    }

    void CheckSyncUser()
    {
        var userData = Singleton<UserDataManager>.Instance.UserData;

        // Without a social id, the sync is skipped and the emblem step comes next.
        if (Singleton<SocialPlatformManager>.Instance.HasSocialId())
        {
            
            // A social id that differs from the one stored in user data starts a server sync and
            // parks on the wait step. A matching id with a different display name only copies the
            // name locally.
            if (!userData.CompareSocialPlatform(
                Singleton<SocialPlatformManager>.Instance.currentSocialId,
                Singleton<SocialPlatformManager>.Instance.currentSocialType))
            {
                loaderStep = GameLoaderStep.CheckSyncUserWait;
                Singleton<UserDataManager>.Instance.SyncSocialPlatform(OnSyncSocialPlatform);

            }
            else if (userData.userName != Singleton<SocialPlatformManager>.Instance.currentSocialName)
            {
                loaderStep = GameLoaderStep.GenerateUserEmblem;
                userData.userName = Singleton<SocialPlatformManager>.Instance.currentSocialName;
            }
            else
            {
                loaderStep = GameLoaderStep.GenerateUserEmblem;
            }
        }
        else
        {
            loaderStep = GameLoaderStep.GenerateUserEmblem;
        }

        // This block runs in the same call as the branch above, even while a sync request is still
        // outstanding.
        if (userData != null)
        {
            MonoBehaviorSingleton<MissionManager>.Instance.UpdateMissionsIfNecessary();
            // Challenges are drawn from the catalog only when the user has none, so existing
            // challenges are kept.
            if (userData.challengesData == null || userData.challengesData.Count == 0)
            {
                MonoBehaviorSingleton<ChallengeManager>.Instance.GetNewChallengesFromCatalogAndWriteThemToUserData();
            }

        }

        MonoBehaviorSingleton<EventChallengeManager>.Instance.LoadEvents();
        // Runs after the catalogs have been read, since it works on a master list.
        MasterList<UserLevelProgressMasterList, UserLevelProgressEntry>.Instance.CalculateRequiredAbsXP();
    }

    void OnSyncSocialPlatform(SyncResponse response)
    {
        // The server knows no account for this social id, so a fresh local user is created; its
        // callback moves the step once the user is ready.
        if (response != null && response.status == SyncStatus.NewUser)
        {
            Singleton<UserDataManager>.Instance.InitUser(delegate()
            {
                loaderStep = GameLoaderStep.GenerateUserEmblem;
            });
            return;
        }

        // A null response or any other status falls through to the emblem step with the user left
        // as it was.
        if (response != null && response.status == SyncStatus.FoundUser)
        {
            Singleton<UserDataManager>.Instance.isANewUser = false;
        }

        loaderStep = GameLoaderStep.GenerateUserEmblem;
    }

    void GenerateUserEmblem()
    {
        // Update idles here until the emblem callback adds one, whatever res says.
        loaderStep = GameLoaderStep.GenerateUserEmblemWait;

        MonoBehaviorSingleton<EmblemCache>.Instance.GenerateUserEmblem(true, 
            (bool res, Texture2D tex) =>
            {
                loaderStep += 1;
            });
    }

    void ValidatePlayers()
    {
        // Team and level master lists are prepared before any user's players are set up or
        // refreshed.
        MasterList<TeamMasterList,TeamEntry>.Instance.ValidatePlayers();
        MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.SetMaximumLevels();

        UserData player = Singleton<UserDataManager>.Instance.UserData;

        // isANewUser can be cleared earlier by OnSyncSocialPlatform when the server found an
        // existing account.
        if (Singleton<UserDataManager>.Instance.isANewUser)
        {
            // If this is a new user, we need to set default values for important stuff
            player.userLevel = 1;
            // The "default" team entry supplies the new user's emblem, kit patterns and colours
            // below.
            var team = MasterList<TeamMasterList, TeamEntry>.Instance.GetEntryById("default");


            Singleton<ProgressManager>.Instance.ResetTournamentsProgress();

            //With the reasures system it is necessary generate a random initial roster
            string[] rosterPlayers = GetInitialPlayers();

            for (int i = 0; i < rosterPlayers.Length; i++)
            {
                var prop = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(rosterPlayers[i]);

				// Each roster id becomes a player built from the catalog id and its appearance id.
				PlayerDataProps no_child_props = new PlayerDataProps (prop.Id, prop.appearanceId);
				player.AddPlayer (no_child_props);
			}
            // GetInitialPlayers puts a goalkeeper at index 0, so he becomes captain. The same ten
            // ids are saved into team slots 0, 1 and 2.
            player.captainId = rosterPlayers[0];
            player.SaveTeam(0, rosterPlayers,0);
            player.SaveTeam(1, rosterPlayers,0);
            player.SaveTeam(2, rosterPlayers,0);
            player.emblemId = team == null ? null : team.Emblem;
            player.shirtPattern = team.ShirtPattern;
            player.shirtColor1 = team.ShirtColor1;
            player.shirtColor2 = team.ShirtColor2;
            player.gkShirtColor1 = team.GKShirtColor1;
            player.gkShirtColor2 = team.GKShirtColor2;
            player.gkShirtPattern = team.GKShirtPattern;
            player.shortColor = team.ShortColor;
            player.socksColor = team.SocksColor;
            player.SetMaxPlayerAbsXPQuality();

			// The new profile is saved once everything above is set, before the session-wide work
			// below.
			Singleton<UserDataManager>.Instance.Save(true);
		}
        else
        {
            // An existing user is not rebuilt; only the level cap and player levels are brought up
            // to date.
            player.CheckLevelCap();
            player.RefreshPlayersLevelIfNecessary();
        }

        //We load all the information about packs now
		player.LoadCurrentPackOffer();

        //Notify user data manager that we are loading a new session
		Singleton<UserDataManager>.Instance.OnNewSession();

        // Ball, emblem and shirt pattern defaults are applied to user data for new and existing
        // users alike.
        MonoBehaviorSingleton<BallManager>.Instance.UpdateDefaultsToUserData();
        MonoBehaviorSingleton<EmblemManager>.Instance.UpdateDefaultsToUserData();
        MonoBehaviorSingleton<ShirtPatternManager>.Instance.UpdateDefaultsToUserData();

        loaderStep += 1;
    }

    /// <summary>
    /// Builds a random starting roster of ten distinct catalog ids. Only Normal collectables are
    /// taken, bucketed by position and quality. The roster holds a common goalkeeper at index 0,
    /// three common defenders at 1–3, three common forwards at 4–6, a second common goalkeeper at
    /// 7, a fourth common defender at 8 and a rare forward at 9.
    /// </summary>
    public string[] GetInitialPlayers()
    {
        List<string> gkCollectionPlayerQ1 = new List<string>();
        List<string> defCollectionPlayerQ1 = new List<string>();
        List<string> fwdCollectionPlayerQ1 = new List<string>();
        List<string> fwdCollectionPlayerQ2 = new List<string>();

        List<PlayerPropertiesEntry> propertiesEntries = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries;
        // Players of other collectable types or qualities are ignored. Only forwards have a rare
        // bucket.
        for (int i = 0; i < propertiesEntries.Count; i++)
        {
            //Players from collection that are in quality 1
            if (propertiesEntries[i].collectableType == CollectableType.Normal)
            {
                switch (propertiesEntries[i].playerType)
                {
                    case PlayerType.Gk:
                        if (propertiesEntries[i].playerQuality == PlayerQuality.COMMON)
                        {
                            gkCollectionPlayerQ1.Add(propertiesEntries[i].Id);
                        }
                        break;
                    case PlayerType.Def:
                        if (propertiesEntries[i].playerQuality == PlayerQuality.COMMON)
                        {
                            defCollectionPlayerQ1.Add(propertiesEntries[i].Id);
                        }
                        break;
                    case PlayerType.Fwd:
                        if (propertiesEntries[i].playerQuality == PlayerQuality.COMMON)
                        {
                            fwdCollectionPlayerQ1.Add(propertiesEntries[i].Id);
                        }
                        else if (propertiesEntries[i].playerQuality == PlayerQuality.RARE)
                        {
                            fwdCollectionPlayerQ2.Add(propertiesEntries[i].Id);
                        }
                        break;
                }
                
            }
        }

        // Filled in order by count; every slot from 0 to 9 is written before the return.
        string[] id = new string[10];
        
        int index = 0;
        int count = 0;
        //Add one gk q1
        index = UnityEngine.Random.Range(0, gkCollectionPlayerQ1.Count);
        id[count] = gkCollectionPlayerQ1[index];
        gkCollectionPlayerQ1.RemoveAt(index);
        count++;

        //Add defenses
        while (count < 4)
        {
            index = UnityEngine.Random.Range(0, defCollectionPlayerQ1.Count);
            id[count] = defCollectionPlayerQ1[index];
            defCollectionPlayerQ1.RemoveAt(index);
            count++;
        }

        //Add CF and strikers
        while (count < 7)
        {
            index = UnityEngine.Random.Range(0, fwdCollectionPlayerQ1.Count);
            id[count] = fwdCollectionPlayerQ1[index];
            fwdCollectionPlayerQ1.RemoveAt(index);
            count++;
            
        }

        //Add GK
        index = UnityEngine.Random.Range(0, gkCollectionPlayerQ1.Count);
        id[count] = gkCollectionPlayerQ1[index];
        gkCollectionPlayerQ1.RemoveAt(index);
        count++;

        //Add DEF
        index = UnityEngine.Random.Range(0, defCollectionPlayerQ1.Count);
        id[count] = defCollectionPlayerQ1[index];
        defCollectionPlayerQ1.RemoveAt(index);
        count++;

        //Add STRIKER
        index = UnityEngine.Random.Range(0, fwdCollectionPlayerQ2.Count);
        id[count] = fwdCollectionPlayerQ2[index];
        fwdCollectionPlayerQ2.RemoveAt(index);
        count++;
        return id;
    }

    void CreateUICachedPlayers()
    {
        // Cached player models are loaded here, because the two shirt texture steps that follow
        // show them.
        MonoBehaviorSingleton<PlayerUICamera>.Instance.LoadCachedPlayers();
        MonoBehaviorSingleton<UITrainingCameras>.Instance.LoadPlayers();
        loaderStep += 1;
    }

    void CreatePlayerShirtTexture()
    {
        // Only shows the player. The wait case in Update then advances on a later call without
        // work, so the texture is read in UpdateShirtTexture on a later Update than the one that
        // showed the model.
        MonoBehaviorSingleton<PlayerUICamera>.Instance.ShowCachedPlayer(CreationMode.FOR_PORTRAIT_SHIRT);
        loaderStep += 1;
    }

    void UpdateShirtTexture()
    {
        // false here and true in the goalkeeper step is the only difference between the two
        // texture updates.
        MonoBehaviorSingleton<PortraitGenerator>.Instance.UpdateShirtTexture1(false);
    }

    void UpdateShirtTexture2()
    {
    }
    
    void CreateGoalKeeperShirtTexture()
    {
        // Mirrors CreatePlayerShirtTexture for the goalkeeper, followed by the same idle wait
        // step.
        MonoBehaviorSingleton<PlayerUICamera>.Instance.ShowCachedGK(CreationMode.FOR_PORTRAIT_SHIRT);
        loaderStep += 1;
    }

    void UpdateGoalKeeperShirtTexture()
    {
        MonoBehaviorSingleton<PortraitGenerator>.Instance.UpdateShirtTexture1(true);
        // The UI camera is hidden only after both shirt textures have been updated.
        MonoBehaviorSingleton<PlayerUICamera>.Instance.Hide();
    }

    void UpdateGoalKeeperShirtTexture2()
    {
    }

    void SetCurrentBall()
    {
        // A selectedBallId of 0 is treated as no selection, so the default ball is chosen.
        if (Singleton<UserDataManager>.Instance.UserData.selectedBallId == 0)
        {
            MonoBehaviorSingleton<BallManager>.Instance.SelectDefaultBall();
        }
        else
        {
            MonoBehaviorSingleton<BallManager>.Instance.SelectBall(Singleton<UserDataManager>.Instance.UserData.selectedBallId);
        }

        loaderStep += 1;
    }

    /// <summary>
    /// Runs the handler of the current step once per call. Handlers that start asynchronous work
    /// leave the loader on a wait case that does nothing until a callback moves loaderStep.
    /// </summary>
    public void Update()
    {
        if (loaderStep != prevLoaderStep)
        {
            prevLoaderStep = loaderStep;
        }
        switch (loaderStep)
        {
            case GameLoaderStep.LoadAPIs:
                LoadAPIs();
                break;
            case GameLoaderStep.LoadAPIsWait:
                LoadAPIsUpdate();
                break;
            case GameLoaderStep.ReadServerDateTime:
                // The request is sent and Update steps onto the waiting case.
                // OnServerDateTimeLoaded then moves one step past that wait.
                LoadServerDateTime();
                loaderStep += 1;
                break;
            case GameLoaderStep.WaitingServerDateTime:
                //we wait until the server answers
                break;
            case GameLoaderStep.ReadMasterListVersions:
                ReadMasterListVersions();
                break;
            case GameLoaderStep.ReadMasterListVersionsWait:
                // no operation, just wait
                break;
            case GameLoaderStep.ReadMasterListCatalogs:
                ReadMasterListCatalogs();
                break;
            case GameLoaderStep.ReadMasterListCatalogsWait:
                // no operation, just wait
                break;
            case GameLoaderStep.UserDataManager:
                UserDataManagerInit();
                break;
            case GameLoaderStep.UserDataManagerWait:
                // no operation, just wait
                break;
            case GameLoaderStep.InitAppPrices:
                InitAppPrices();
                break;
            case GameLoaderStep.CheckSyncUser:
                CheckSyncUser();
                break;
            case GameLoaderStep.CheckSyncUserWait:
                // no operation, just wait
                break;
            case GameLoaderStep.GenerateUserEmblem:
                GenerateUserEmblem();
                break;
            case GameLoaderStep.GenerateUserEmblemWait:
                // no operation, just wait
                break;
            case GameLoaderStep.ValidatePlayers:
                ValidatePlayers();
                break;
            case GameLoaderStep.CreateUICachedPlayers:
                CreateUICachedPlayers();
                break;
            case GameLoaderStep.CreatePlayerShirtTexture:
                CreatePlayerShirtTexture();
                break;
            // Idle pass that lets the shown player model be rendered before its texture is read.
            case GameLoaderStep.CreatePlayerShirtTextureWait:
                loaderStep += 1;
                break;
            case GameLoaderStep.UpdateShirtTexture:
                UpdateShirtTexture();
                loaderStep += 1;
                break;
            case GameLoaderStep.CreateGoalKeeperShirtTexture:
                CreateGoalKeeperShirtTexture();
                break;
            case GameLoaderStep.CreateGoalKeeperShirtTextureWait:
                loaderStep += 1;
                break;
            case GameLoaderStep.UpdateGoalKeeperShirtTexture:
                UpdateGoalKeeperShirtTexture();
                loaderStep += 1;
                break;
            case GameLoaderStep.SetCurrentBall:
                SetCurrentBall();
                break;
            case GameLoaderStep.CheckPlayersConsistency:
                // Only logs in the editor; elsewhere it does nothing, and the step advances either
                // way.
                CheckPlayersConsistency();
                loaderStep += 1;
                break;
            case GameLoaderStep.LoadingStartupGifts:
                // Sends the request and moves onto StartupGiftsWaiting; StoreStartupGiftsResponse
                // moves past it.
                DownloadStartupGiftsInfo();
                break;
            case GameLoaderStep.StartupGiftsWaiting:
                break;
            case GameLoaderStep.CheckStartRewards:
                Singleton<StartRewardsChecker>.Instance.CheckAndAddRewards();
                loaderStep += 1;
                break;
            case GameLoaderStep.LoadStadiumScene:
                // The callback adds one, which leads to LoadingFinished and makes Finished true.
                MonoBehaviorSingleton<SceneLoader>.Instance.
                    ToManagerScene(() => {
                        loaderStep += 1;
                });
                break;
            case GameLoaderStep.LoadingFinished:
                break;
        }
    }

    void LoadServerDateTime()
    {
        MonoBehaviorSingleton<DateTimeManager>.Instance.LoadServerTime(OnServerDateTimeLoaded);
    }

    /// <summary>
    /// The server time value is not used here; the callback only ends the wait.
    /// </summary>
    void OnServerDateTimeLoaded(long tiks)
    {
        loaderStep += 1;
    }

    /// <summary>
    /// Returns true when a version popup was shown, which stops the catalog chain. The entry is
    /// looked up by the current app version string. A rule applies when its action is not None and
    /// its platform is All or matches the device. Example: an Android-only entry on an iPhone makes
    /// platformValid false, so no popup appears and loading goes on.
    /// </summary>
    bool CheckUpdateIsNecessary()
    {
        string appVerString;
        appVerString = StringUtil.GetAppVersion().ToString();
        VersionsEntry theVersion = MasterList<VersionsMasterList, VersionsEntry>.Instance.GetEntryById(appVerString);

        if (theVersion != null)
        {
            if (theVersion.action != VersionsAction.None)
            {
                bool platformValid = (theVersion.platform == VerionPlatform.All)
                                    || (Application.platform == RuntimePlatform.Android && theVersion.platform == VerionPlatform.Android)
                                    || (Application.platform == RuntimePlatform.IPhonePlayer && theVersion.platform == VerionPlatform.iOS);

                if (platformValid)
                {
                    if (theVersion.action == VersionsAction.Lock)
                    {
                        // Lock and Disable open popups with no result callback, so nothing resumes
                        // the catalog chain from here.
                        VersionNotificationPopup versionPopup = (VersionNotificationPopup)LordUIMsgBoxManager.Instance.ShowPopup("VersionNotificationPopup");
                        versionPopup.SetLayout(VersionPopupType.Expired);

                        return true;
                    }
                    else if (theVersion.action == VersionsAction.Disable)
                    {
                        VersionNotificationPopup versionPopup = (VersionNotificationPopup)LordUIMsgBoxManager.Instance.ShowPopup("VersionNotificationPopup");
                        versionPopup.SetLayout(VersionPopupType.Unavailable);

                        return true;
                    }
                    else if (theVersion.action == VersionsAction.Warning)
                    {
                        // Warning is the one action with a way forward: dismissing the popup
                        // resumes the catalog reads.
                        VersionNotificationPopup versionPopup = (VersionNotificationPopup)LordUIMsgBoxManager.Instance.ShowPopup("VersionNotificationPopup", (LordUIMsgBox popup, MsgBoxResult result) =>
                        {
                            ContinueReadingMasterLists();
                        });

                        versionPopup.SetLayout(VersionPopupType.Warning);

                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Lets other code send the loader back to the shirt-texture step. Update then runs that step
    /// and each later step in enum order, as on first load.
    /// </summary>
    public void SetLoaderStepToCreatePlayerShirtTexture()
    {
        loaderStep = GameLoaderStep.CreatePlayerShirtTexture;
    }


    /// <summary>
    /// Editor-only catalog audit that logs, without stopping loading. It reports property entries
    /// whose appearance id is missing from the appearance catalog, and appearances that no property
    /// entry uses.
    /// </summary>
    void CheckPlayersConsistency()
    {
        if (Application.isEditor)
        {
            Debug.Log("[CheckPlayersConsistency]. This check runs only in editor...");
            bool warningsOrErrors = false;
            Dictionary<string,bool> appearances = new Dictionary<string, bool>();
            for (int i = 0; i < MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.Entries.Count; i++)
            {
                // Dictionary.Add throws on a repeated key, so duplicate appearance ids in the
                // catalog stop the audit with an exception.
                appearances.Add(MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.Entries[i].Id,false);
            }

            int propertiesCount = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries.Count;

            Debug.LogFormat("[CheckPlayersConsistency]. Players properties: {0}", propertiesCount);
            Debug.LogFormat("[CheckPlayersConsistency]. Players appearances: {0}", MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.Entries.Count);

            for (int i = 0; i < propertiesCount; i++)
            {
                PlayerPropertiesEntry entry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries[i];

                if (MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetEntryById(entry.appearanceId) == null)
                {
                    warningsOrErrors = true;
                    Debug.LogErrorFormat("[CheckPlayersConsistency] Player id {0} is present on PlayerProperties catalog and has an appearance id {1} that is not present on PlayerCatalog",entry.Id,entry.appearanceId);
                }
                else
                {
                    // Marks the appearance as used; any entry still false after the loop is
                    // reported as unused.
                    appearances[entry.appearanceId] = true;
                }
            }

            Dictionary<string, bool>.Enumerator apEnum = appearances.GetEnumerator();

            while (apEnum.MoveNext())
            {
                KeyValuePair<string,bool> pair = apEnum.Current;
                // Unused appearances count toward warningsOrErrors, the same as missing ones.
                if (pair.Value == false)
                {
                    warningsOrErrors = true;
                    Debug.LogFormat("[CheckPlayersConsistency] Player appearance {0} is not used in properties", apEnum.Current.Key);
                }
            }

            if (warningsOrErrors == false)
            {
                Debug.Log("[CheckPlayersConsistency] finished without warnings.");
            }
            else
            {
                Debug.Log("[CheckPlayersConsistency] finished with warnings or errors.");
            }
        }
    }

    public void DownloadStartupGiftsInfo()
    {
		// The step advances right after sending, without waiting for the response.
		MonoBehaviorSingleton<BlackLord>.Instance.CheckStartupGifts ("noId",StoreStartupGiftsResponse);
        loaderStep += 1;
    }

    /// <summary>
    /// On failure the gift info is not stored, but the step still advances, so loading continues
    /// without startup gifts.
    /// </summary>
    public void StoreStartupGiftsResponse(bool res, StartupGiftsResponse responseObj)
    {
        if (res)
        {
            MonoBehaviorSingleton<StartUpGiftsManager>.Instance.SetStartupGiftInfo(responseObj.startupGiftsInfo);
        }
        
        loaderStep += 1;
    }
}
