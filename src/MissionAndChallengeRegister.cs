/*
 * Tracks the user's progress toward missions and challenges by turning gameplay and economy events
 * into increments on the stored entries of UserData.missionsData and UserData.challengesData. Each
 * public Register method or event handler runs the same private Check method once for the missions
 * list and once for the challenges list, and then fires showNotificationsCallback so the UI can
 * show the batch. A Check method walks the entries still below missionComplete, matches on
 * missionType and the entry's parameters, and routes any gain through CheckMissionCompleted. That
 * method clamps progress and reports it through notifyProgressCallback, and for completed missions
 * it re-enters RegisterMissions. In the missions list, completions can cascade further through
 * CheckGlobalMissionBar into RegisterMissionsBar, and most entry points do nothing while the
 * tutorial or an event challenge is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// La misión y desafíos se registra en el ciclo de la partidas o mg
/// </summary>
public class MissionAndChallengeRegister : MonoBehaviorSingleton<MissionAndChallengeRegister>
{
    /// <summary>
    /// Signature of the per-entry listener; it receives one NotificationData for each progress
    /// change made in CheckMissionCompleted.
    /// </summary>
    public delegate void Callback(NotificationData data);

    /// <summary>
    /// Optional listener for individual progress changes. When it is null, CheckMissionCompleted
    /// still updates progress but builds no NotificationData and dispatches no
    /// EvnMissionChallengeCompleted.
    /// </summary>
    public Callback notifyProgressCallback;

    public delegate void ShowNotificationsCallback();

    /// <summary>
    /// Invoked without a null check at the end of the Register and On methods, after both lists are
    /// processed, so it has to be assigned before any of them runs or the call throws
    /// NullReferenceException.
    /// </summary>
    public ShowNotificationsCallback showNotificationsCallback;

    /// <summary>
    /// Inicializa las dependencias y el listener de eventos
    /// </summary>
    protected override void Initialize()
    {
        // Subscribes five gameplay events to the handlers below. Each handler casts e with as to
        // the event class named here, so it relies on the dispatcher sending that class under that
        // name.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnPenaltyMiss", OnPenaltyMiss, "MissionAndChallengeRegister");
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnSweepSteal", OnSweepSteal, "MissionAndChallengeRegister");
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnSpecialKick", OnSpecialKick, "MissionAndChallengeRegister");
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnGoalKeeperBallCatched", OnCatchGoalKick, "MissionAndChallengeRegister");
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnTackle", OnTackle, "MissionAndChallengeRegister");
    }

    /// <summary>
    /// Derives progress from state already stored on UserData rather than from a new event: owned
    /// cards for collection missions and equipped players' levels for level-up missions. It has no
    /// tutorial guard and does not fire showNotificationsCallback.
    /// </summary>
    public void UpdateMissionsActivationStatus()
    {
        CheckHistoricalCollectablePlayer(Singleton<UserDataManager>.Instance.UserData.missionsData);
        CheckHistoricalCollectablePlayer(Singleton<UserDataManager>.Instance.UserData.challengesData);
        
        // Runs after the collection pass; the upgrade pass returns early when UserData.players is
        // empty.
        CheckHistoricalUgradePlayers(Singleton<UserDataManager>.Instance.UserData.missionsData);
        CheckHistoricalUgradePlayers(Singleton<UserDataManager>.Instance.UserData.challengesData);
    }

    /// <summary>
    /// Only unfinished UninterruptedPasses entries are zeroed, so a pass streak does not carry into
    /// the next match, while completed entries keep their value.
    /// </summary>
    public void ResetMissionsAfterMatchEnded()
    {
        ResetMissions(Singleton<UserDataManager>.Instance.UserData.missionsData);
        ResetMissions(Singleton<UserDataManager>.Instance.UserData.challengesData);
    }

    /// <summary>
    /// Registra los puntos obtenidos en un juego de los Mini juegos
    /// </summary>
    public void RegisterMiniGameScore(MiniGameType mgType, LocationType locType, int score)
    {
        // This method has no tutorial or event-challenge guard, unlike most Register methods; the
        // score is added as progress to matching mini-game missions.
        CheckMiniGameScore(Singleton<UserDataManager>.Instance.UserData.missionsData, mgType, locType, score);
        CheckMiniGameScore(Singleton<UserDataManager>.Instance.UserData.challengesData, mgType, locType, score);
        // Fired even when no entry matched, so listeners must cope with an empty batch.
        showNotificationsCallback();
    }

    /// <summary>
    /// Registra el resultado de un partido
    /// </summary>
    public void RegisterMatchResult(int team1Goals, int team2Goals, string team2Name, int difficultyLevel)
    {
        // Shared guard: nothing is recorded while the tutorial runs or an event challenge is
        // playing. The same check opens most entry points below.
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        // Team1 is scored as the user's side: team1Goals feed goal missions, and team1Goals >
        // team2Goals counts as a win.
        CheckMatchResult(Singleton<UserDataManager>.Instance.UserData.missionsData, team1Goals, team2Goals, team2Name, difficultyLevel);
        CheckMatchResult(Singleton<UserDataManager>.Instance.UserData.challengesData, team1Goals, team2Goals, team2Name, difficultyLevel);

        showNotificationsCallback();
    }

    /// <summary>
    /// Comprueba si se ha actualizado la quality de un player
    /// </summary>
    public void RegisterUpgradePlayer(PlayerDataProps upgradedPlayerDataProps)
    {
        // No tutorial guard here. The player's current quality and its previousQualityLevel decide
        // which upgrade missions count.
        CheckUgradePlayers(Singleton<UserDataManager>.Instance.UserData.missionsData, upgradedPlayerDataProps);
        CheckUgradePlayers(Singleton<UserDataManager>.Instance.UserData.challengesData, upgradedPlayerDataProps);

        showNotificationsCallback();
    }

    /// <summary>
    /// Registra una apertura de boosterback
    /// </summary>
    public void RegisterBoosterPack(BoosterPackType boosterPackType)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        // Passes the opened pack type; entries without a named pack type accept any pack.
        CheckBoosterPack(Singleton<UserDataManager>.Instance.UserData.missionsData, boosterPackType);
        CheckBoosterPack(Singleton<UserDataManager>.Instance.UserData.challengesData, boosterPackType);

        showNotificationsCallback();
    }

    /// <summary>
    /// Registra una sustitución al capitán
    /// </summary>
    public void RegisterSubstitution()
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        // Each call counts one Substitution step, whichever player is swapped.
        CheckSubstitution(Singleton<UserDataManager>.Instance.UserData.missionsData);
        CheckSubstitution(Singleton<UserDataManager>.Instance.UserData.challengesData);

        showNotificationsCallback();
    }

    /// <summary>
    /// Registra la ganancia de un número de skulis
    /// </summary>
    public void RegisterEarnSkullies(int amount)
    {
        // amount is signed: positive values feed EarnSkullies, negative values feed SpendSkullies,
        // and zero changes nothing.
        CheckEarnSkullies(Singleton<UserDataManager>.Instance.UserData.missionsData, amount);
        CheckEarnSkullies(Singleton<UserDataManager>.Instance.UserData.challengesData, amount);

        showNotificationsCallback();
    }

    /// <summary>
    /// Registra cuando se acaba un torneo
    /// </summary>
    public void RegisterTournamentCompleted(string cupid, int difficultyLevel)
    {
        // No tutorial guard here; cupid and difficultyLevel are matched against missionParam2 and
        // missionParam3 in CheckTournamentCompleted.
        CheckTournamentCompleted(Singleton<UserDataManager>.Instance.UserData.missionsData, cupid, difficultyLevel);
        CheckTournamentCompleted(Singleton<UserDataManager>.Instance.UserData.challengesData, cupid, difficultyLevel);

        showNotificationsCallback();
    }

    /// <summary>
    /// Registra las victorias con un número de jugadores determinados
    /// </summary>
    public void RegisterPlayMatchWith(TeamData teamData)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        // CheckPlayMatchWith only examines the first seven entries of teamData.playerDatas.
        CheckPlayMatchWith(Singleton<UserDataManager>.Instance.UserData.missionsData, teamData);
        CheckPlayMatchWith(Singleton<UserDataManager>.Instance.UserData.challengesData, teamData);

        showNotificationsCallback();
    }

    /// <summary>
    /// Comprueba la coleccion de jugadores
    /// </summary>
    public void RegisterCollectionablePlayers(PlayerDataProps player = null)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        // player may be null; collection entries without an album category can still count, while
        // category-specific ones cannot.
        CheckCollectionablePlayers(Singleton<UserDataManager>.Instance.UserData.missionsData, player);
        CheckCollectionablePlayers(Singleton<UserDataManager>.Instance.UserData.challengesData, player);

        showNotificationsCallback();
    }

    /// <summary>
    /// Registra los goles por jugador
    /// </summary>
    public void RegisterGoalsByOwner(IDictionary<string, int> goalsByOwners)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        // goalsByOwners maps the owner key stored in an entry's missionParam2 to the goals that
        // owner scored.
        CheckGoalsByOwner(Singleton<UserDataManager>.Instance.UserData.missionsData, goalsByOwners);
        CheckGoalsByOwner(Singleton<UserDataManager>.Instance.UserData.challengesData, goalsByOwners);

        showNotificationsCallback();
    }

    /// <summary>
    /// Each call adds one to every unfinished HealPlayer entry in both lists.
    /// </summary>
    public void RegisterHealPlayer()
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        CheckHealPlayer(Singleton<UserDataManager>.Instance.UserData.missionsData);
        CheckHealPlayer(Singleton<UserDataManager>.Instance.UserData.challengesData);

        showNotificationsCallback();
    }

    /// <summary>
    /// Only playerDataPropsTeamA is scanned by CheckPlayersStatus; team B is passed along but not
    /// read there.
    /// </summary>
    public void RegisterPlayersStatus(PlayerDataProps[] playerDataPropsTeamA, PlayerDataProps[] playerDataPropsTeamB)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        CheckPlayersStatus(Singleton<UserDataManager>.Instance.UserData.missionsData, playerDataPropsTeamA, playerDataPropsTeamB);
        CheckPlayersStatus(Singleton<UserDataManager>.Instance.UserData.challengesData, playerDataPropsTeamA, playerDataPropsTeamB);

        showNotificationsCallback();
    }

    /// <summary>
    /// amount goes unchanged into Sacrifice entries and is clamped there to 0..missionComplete.
    /// </summary>
    public void RegisterSacrifice(int amount)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        CheckSacrifice(Singleton<UserDataManager>.Instance.UserData.missionsData, amount);
        CheckSacrifice(Singleton<UserDataManager>.Instance.UserData.challengesData, amount);

        showNotificationsCallback();
    }

    /// <summary>
    /// Re-entered from CheckMissionCompleted whenever a missions-list entry completes. It advances
    /// CompleteDailyMission and CompleteMissionBar entries, and their own completion can re-enter
    /// this method again.
    /// </summary>
    public void RegisterMissions()
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        CheckMissions(Singleton<UserDataManager>.Instance.UserData.missionsData);
        CheckMissions(Singleton<UserDataManager>.Instance.UserData.challengesData);

        showNotificationsCallback();
    }

    /// <summary>
    /// Reached from CheckGlobalMissionBar once missionGlobalProgress equals exactly 100; it
    /// advances CompleteMissionBar entries in both lists.
    /// </summary>
    public void RegisterMissionsBar()
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        CheckMissionBar(Singleton<UserDataManager>.Instance.UserData.missionsData);
        CheckMissionBar(Singleton<UserDataManager>.Instance.UserData.challengesData);

        showNotificationsCallback();
    }

    /// <summary>
    /// Chequea si un equipo marca un penalti
    /// </summary>
    public void RegisterPenaltyGoalForTeam(TeamSide ts)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        Debug.LogFormat("[MissionManager] RegisterGoalForTeam. ts: {0}", ts);
        // Only a penalty scored by Team1 counts toward ConvertPenaltyGoals.
        CheckPenaltyGoalForTeam(Singleton<UserDataManager>.Instance.UserData.missionsData, ts);
        CheckPenaltyGoalForTeam(Singleton<UserDataManager>.Instance.UserData.challengesData, ts);

        showNotificationsCallback();
    }

    /// <summary>
    /// Called with the new and previous ball holders. When either holder is null, the streak is
    /// neither advanced nor reset.
    /// </summary>
    public void RegisterUninterruptedPasses(PlayerLogic playerOwner, PlayerLogic lastPlayerOwner)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        // Each list is null-checked separately, and showNotificationsCallback fires after each
        // one, so a single pass can notify twice.
        if (Singleton<UserDataManager>.Instance.UserData.missionsData != null)
        {
            CheckUninterruptedPasses(Singleton<UserDataManager>.Instance.UserData.missionsData, playerOwner, lastPlayerOwner);

            showNotificationsCallback();
        }

        if (Singleton<UserDataManager>.Instance.UserData.challengesData != null)
        {
            CheckUninterruptedPasses(Singleton<UserDataManager>.Instance.UserData.challengesData, playerOwner, lastPlayerOwner);

            showNotificationsCallback();
        }
    }

    /// <summary>
    /// Función para registrar un fallo en un penalti
    /// </summary>
    public void OnPenaltyMiss(object sender, GameEvent e)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        var evt = e as EvnPenaltyMiss;

        // CatchPenaltyKicks counts only when the event reports Team2.
        CheckCatchPenaltyKicks(Singleton<UserDataManager>.Instance.UserData.missionsData, evt.GetTeamSide());
        CheckCatchPenaltyKicks(Singleton<UserDataManager>.Instance.UserData.challengesData, evt.GetTeamSide());

        showNotificationsCallback();
    }

    /// <summary>
    /// Función a llamar cuando el portero pare un tiro libre
    /// </summary>
    public void OnCatchGoalKick(object sender, GameEvent e)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        var evt = e as EvnGoalKeeperBallCatched;

        // Catches flagged as penalties are skipped, so CatchGoalKicks counts only non-penalty
        // catches, and only those reported for Team1.
        if (!evt.isPenalty)
        {
            CheckCatchGoalKick(Singleton<UserDataManager>.Instance.UserData.missionsData, evt.teamSide);
            CheckCatchGoalKick(Singleton<UserDataManager>.Instance.UserData.challengesData, evt.teamSide);

            showNotificationsCallback();
        }
    }

    /// <summary>
    /// Función a llamar cuando se realiza un tiro especial
    /// </summary>
    public void OnSpecialKick(object sender, GameEvent e)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        var evt = e as EvnSpecialKick;

        // SkillShot entries count only special kicks reported for Team1.
        CheckSpecialKick(Singleton<UserDataManager>.Instance.UserData.missionsData, evt.GetTeamSide());
        CheckSpecialKick(Singleton<UserDataManager>.Instance.UserData.challengesData, evt.GetTeamSide());

        showNotificationsCallback();
    }

    /// <summary>
    /// Función para cuando se realiza un barrido y se robe la pelota
    /// </summary>
    public void OnSweepSteal(object sender, GameEvent e)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        var evt = e as EvnSweepSteal;

        // SweepSteal counts only when the event reports Team1.
        CheckSweepSteal(Singleton<UserDataManager>.Instance.UserData.missionsData, evt.GetTeamSide());
        CheckSweepSteal(Singleton<UserDataManager>.Instance.UserData.challengesData, evt.GetTeamSide());

        showNotificationsCallback();
    }

    /// <summary>
    /// Chequea si un jugador tackeado
    /// </summary>
    public void OnTackle(object sender, GameEvent e)
    {
        if (StartMatchInfo.IsTutorialRunning() || MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            return;
        }

        var evt = e as EvnTackle;

        // Tackle counts only when the event's teamSide is Team2, the opposite side from
        // SweepSteal.
        CheckTackle(Singleton<UserDataManager>.Instance.UserData.missionsData, evt.teamSide);
        CheckTackle(Singleton<UserDataManager>.Instance.UserData.challengesData, evt.teamSide);

        showNotificationsCallback();
    }

    #region CHECKS_PRIVATE

    /// <summary>
    /// Writes progress directly instead of going through CheckMissionCompleted, so the reset
    /// produces no notification and no completion cascade.
    /// </summary>
    private void ResetMissions(IList<ChallengeMissionUserData> list)
    {
        foreach (var data in list)
        {
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.UninterruptedPasses:
                        data.missionProgress = 0;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Central progress step used by the Check methods. increment defaults to 1, and the result is
    /// clamped to 0..missionComplete. Example: progress 8, goal 10 and increment 5 store 10; a
    /// negative increment equal to the current progress stores 0.
    /// </summary>
    private void CheckMissionCompleted(IList<ChallengeMissionUserData> list, ref ChallengeMissionUserData data, int increment = 1)
    {
        // Kept so listeners receive both the old and the new value through previousProgress.
        var pastProgress = data.missionProgress;
        data.missionProgress = Mathf.Clamp(data.missionProgress + increment, 0, data.missionComplete);
        
        //NOTIFICATION
        if (notifyProgressCallback != null)
        {
            // A NotificationData and an EvnMissionChallengeCompleted dispatch are produced on
            // every progress change, not only on completion, as long as notifyProgressCallback is
            // set.
            var nd = new NotificationData();
            nd.missionId = data.missionId;
            nd.missionType = data.missionType;
            nd.missionProgress = data.missionProgress;
            nd.missionComplete = data.missionComplete;
            nd.previousProgress = pastProgress;

            UserData userData = Singleton<UserDataManager>.Instance.UserData;
            // Compares references: the list passed in is checked against UserData.missionsData to
            // tag the notification, and any other list is reported as a challenge.
            if (list == userData.missionsData)
            {
                nd.notificationType = NotificationType.MISSION;
            }
            else
            {
                nd.notificationType = NotificationType.CHALLENGE;
            }

            // Dispatched before notifyProgressCallback runs, so event listeners see the event
            // before the UI callback receives its data.
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnMissionChallengeCompleted());

            notifyProgressCallback(nd);
        }

        // Only the missions list cascades. Completing a mission entry re-enters RegisterMissions,
        // which scans both lists for CompleteDailyMission and CompleteMissionBar entries; a
        // challenge reaching its goal does not trigger this.
        if (list == Singleton<UserDataManager>.Instance.UserData.missionsData)
        {
            //global mission
            if (data.missionProgress == data.missionComplete)
            {
                //check the missions activation
                RegisterMissions();
            }
        }
    }

    /// <summary>
    /// Called after each unfinished entry is processed. The loops only visit entries that were
    /// below missionComplete, so the inner test passes only for a mission completed during the
    /// current pass. missionGlobalProgress is not computed here; the value already stored on
    /// UserData is read.
    /// </summary>
    private void CheckGlobalMissionBar(IList<ChallengeMissionUserData> list, ChallengeMissionUserData data)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        // Challenges never advance the mission bar; only missions-list entries that are now
        // complete are considered.
        if (list == userData.missionsData && data.missionProgress == data.missionComplete)
        {
            //Comprobamos la barra de misiones
            if (userData.missionGlobalProgress == 100)
            {
                //check the missions bar activation
                RegisterMissionsBar();
            }
        }
    }

    /// <summary>
    /// Adds one to unfinished ConvertPenaltyGoals entries when Team1 scored the penalty; any other
    /// side changes nothing but the bar check.
    /// </summary>
    private void CheckPenaltyGoalForTeam(IList<ChallengeMissionUserData> list, TeamSide ts)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.ConvertPenaltyGoals:
                        if (ts == TeamSide.Team1)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Adds the whole score to KickToTargetsScore or KickBallsScore entries whose mini-game matches
    /// and whose location equals locType. Example: a score of 350 with 800 of 1000 already recorded
    /// clamps to 1000. This check does not call CheckGlobalMissionBar.
    /// </summary>
    private void CheckMiniGameScore(IList<ChallengeMissionUserData> list, MiniGameType mgType, LocationType locType, int score)
    {
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.KickToTargetsScore:
                        if (mgType == MiniGameType.KickToTargets)
                        {
                            // missionParam2 holds the location as an integer string.
                            // Convert.ToInt32 turns null into 0 and throws FormatException on
                            // non-numeric text.
                            LocationType st = (LocationType)Convert.ToInt32(data.missionParam2);
                            if (st == locType)
                            {
                                CheckMissionCompleted(list, ref data, score);
                            }
                        }
                        break;

                    case MissionType.KickBallsScore:
                        if (mgType == MiniGameType.KickBalls)
                        {
                            LocationType st = (LocationType)Convert.ToInt32(data.missionParam2);
                            if (st == locType)
                            {
                                CheckMissionCompleted(list, ref data, score);
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Adds one to unfinished ConvertGoals entries for a Team1 goal, in contrast with
    /// CheckMatchResult, which adds the whole match tally at once.
    /// </summary>
    private void CheckGoalForTeam(IList<ChallengeMissionUserData> list, TeamSide ts)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.ConvertGoals:
                        if (ts == TeamSide.Team1)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Evaluates one finished match against every result-based mission type. For several types
    /// missionParam3 is a difficulty filter in which -1 means any difficulty; for ScoreInMatch it
    /// is a goal threshold instead.
    /// </summary>
    private void CheckMatchResult(IList<ChallengeMissionUserData> list, int team1Goals, int team2Goals, string team2Name, int difficultyLevel)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.ConvertGoals:
                        // Adds the full goal count in one step: 3 goals move progress from 5 to 8
                        // toward a goal of 10.
                        if (team1Goals > 0)
                        {
                            CheckMissionCompleted(list, ref data, team1Goals);
                        }
                        break;

                    case MissionType.WinMatches:
                        if (team1Goals > team2Goals)
                        {
                            // -1 accepts a win at any difficulty; any other value must equal
                            // difficultyLevel exactly.
                            if (data.missionParam3 == -1)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                            else if (data.missionParam3 == difficultyLevel)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        break;

                    case MissionType.LoseMatches:
                        if (team2Goals > team1Goals)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;

                    case MissionType.DrawMatches:
                        if (team1Goals == team2Goals)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;

                    case MissionType.WinMatchBy:
                        // missionParam2 is the required winning margin. If it does not parse,
                        // TryParse leaves 0, so any result with team1Goals >= team2Goals passes.
                        // Example: with margin "2", a 3-1 result gives 2 and counts, while 2-1
                        // gives 1 and does not.
                        int winGoalsDiference = 0;
                        int.TryParse(data.missionParam2, out winGoalsDiference);
                        int winByDiference = (team1Goals - team2Goals);
                        if (data.missionParam3 == -1 || ((data.missionParam3 >= 0) && (data.missionParam3 == difficultyLevel)))
                        {
                            if (winByDiference >= winGoalsDiference)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        break;

                    case MissionType.WinDifferentMatches:
                        if (team1Goals > team2Goals)
                        {

                            // teamsPlayedAgainst lives on UserData rather than on the entry. It is
                            // created here on demand and shared by every WinDifferentMatches entry
                            // in both lists.
                            if (userData.teamsPlayedAgainst == null)
                            {
                                userData.teamsPlayedAgainst = new List<string>();
                            }

                            // An opponent already in the set is not counted again. A new opponent
                            // is recorded only when the difficulty filter also passes.
                            if (!userData.teamsPlayedAgainst.Contains(team2Name))
                            {
                                if (data.missionParam3 == -1 || ((data.missionParam3 >= 0) && (data.missionParam3 == difficultyLevel)))
                                {
                                    userData.teamsPlayedAgainst.Add(team2Name);
                                    CheckMissionCompleted(list, ref data);

                                    // Reaching the goal clears the set to null, so the next
                                    // WinDifferentMatches entry starts from an empty set.
                                    if (data.missionProgress == data.missionComplete)
                                    {
                                        userData.teamsPlayedAgainst = null;
                                    }
                                }
                            }
                        }
                        break;

                    case MissionType.ScoreInMatch:
                        // Here missionParam3 is a goal threshold, not a difficulty: scoring 4
                        // against a threshold of 3 counts one match.
                        if (team1Goals >= data.missionParam3)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;

                    case MissionType.WinMatchWithoutOpponentGoal:
                        // team2Goals == 0 alone would include 0-0 draws; requiring team1Goals >
                        // team2Goals excludes them.
                        if (team1Goals > team2Goals && team2Goals == 0)
                        {
                            if (data.missionParam3 == -1 || ((data.missionParam3 >= 0) && (data.missionParam3 == difficultyLevel)))
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        break;
                }

                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Counts a single upgrade of upgradedPlayerDataProps. The quality-specific types match the
    /// player's current quality. LevelUpPlayer and LevelCapPlayer compare quality levels, treating
    /// previousQualityLevel as the level before this upgrade and GetQualityLevel() as the level
    /// after it.
    /// </summary>
    private void CheckUgradePlayers(IList<ChallengeMissionUserData> list, PlayerDataProps upgradedPlayerDataProps)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.UpgradeAnyPlayer:
                        CheckMissionCompleted(list, ref data);
                        break;

                    case MissionType.UpgradeCommonPlayer:
                        if (upgradedPlayerDataProps.quality == PlayerQuality.COMMON)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;

                    case MissionType.UpgradeRarePlayer:
                        if (upgradedPlayerDataProps.quality == PlayerQuality.RARE)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;

                    case MissionType.UpgradeLegendaryPlayer:
                        if (upgradedPlayerDataProps.quality == PlayerQuality.LEGENDARY)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;

                    case MissionType.UpgradeEpicPlayer:
                        if (upgradedPlayerDataProps.quality == PlayerQuality.EPIC)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                    
                    //vamos a gestionar tensiones diferentes
                    case MissionType.LevelUpPlayer:
                        // No quality and no level target: any upgrade that raises the quality
                        // level counts once, however many levels it gains.
                        if (string.IsNullOrEmpty(data.missionParam2) && data.missionParam3 == -1)
                        {
                            //any player upgraded
                            var upgradedQualityLevel = upgradedPlayerDataProps.GetQualityLevel();
                            var previousQualityLevel = upgradedPlayerDataProps.previousQualityLevel;
                            var diff = upgradedQualityLevel - previousQualityLevel;
                            if (diff > 0)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        else if (string.IsNullOrEmpty(data.missionParam2) && data.missionParam3 >= 0)
                        {   //any player
                            // Level target without a quality: the upgrade counts when it crosses
                            // the target, that is previous < target <= new. Example: previous 2,
                            // new 4 and target 3 counts; previous 3, new 4 and target 3 does not.
                            var params3 = data.missionParam3;
                            var upgradedQualityLevel = upgradedPlayerDataProps.GetQualityLevel();

                            if (params3 > upgradedPlayerDataProps.previousQualityLevel && params3 <= upgradedQualityLevel)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        else
                        {
                            // missionParam2 must match a PlayerQuality name exactly; an unknown
                            // name falls back to COMMON.
                            var paramsQ = Enum.IsDefined(typeof(PlayerQuality), data.missionParam2) ? (PlayerQuality)Enum.Parse(typeof(PlayerQuality), data.missionParam2) : PlayerQuality.COMMON;
                            var paramsQL = data.missionParam3;
                            var upgradedPQ = upgradedPlayerDataProps.quality;
                            var upgradedQL = upgradedPlayerDataProps.GetQualityLevel();
                            
                            // Requires the player's quality to equal the named quality and the
                            // target level to lie above the level before the upgrade.
                            if (paramsQ == upgradedPQ && paramsQL > upgradedPlayerDataProps.previousQualityLevel)
                            {
                                if (paramsQ == PlayerQuality.COMMON &&
                                   (upgradedPQ == PlayerQuality.RARE || upgradedPQ == PlayerQuality.EPIC || upgradedPQ == PlayerQuality.LEGENDARY))
                                {
                                    CheckMissionCompleted(list, ref data);
                                }
                                else if (paramsQ == PlayerQuality.RARE &&
                                   (upgradedPQ == PlayerQuality.EPIC || upgradedPQ == PlayerQuality.LEGENDARY))
                                {
                                    CheckMissionCompleted(list, ref data);
                                }
                                else if (paramsQ == PlayerQuality.EPIC && upgradedPQ == PlayerQuality.LEGENDARY)
                                {
                                    CheckMissionCompleted(list, ref data);
                                }
                                else if (paramsQ == upgradedPQ && paramsQL <= upgradedQL)
                                {
                                    CheckMissionCompleted(list, ref data);
                                }
                            }
                        }
                        break;

                    //Cuando un jugador llega al nivel máximo de mejora (para la quality correspondiente)
                    case MissionType.LevelCapPlayer:
                        // Without a named quality, a player counts when its level equals the
                        // maximum that the level-progress master list gives for its own quality.
                        if (string.IsNullOrEmpty(data.missionParam2))
                        {
                            var quality = upgradedPlayerDataProps.quality;
                            var upgradedQualityLevel = upgradedPlayerDataProps.GetQualityLevel();
                            var maxQualityLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxQualityLevelForQuality(quality);

                            if (maxQualityLevel == upgradedQualityLevel)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        else
                        {
                            var paramQ = Enum.IsDefined(typeof(PlayerQuality), data.missionParam2) ? (PlayerQuality)Enum.Parse(typeof(PlayerQuality), data.missionParam2) : PlayerQuality.COMMON;
                            var upgradedQuality = upgradedPlayerDataProps.quality;

                            // With a named quality, only players of that quality are compared
                            // against that quality's maximum level.
                            if (paramQ == upgradedQuality)
                            {
                                var upgradedQualityLevel = upgradedPlayerDataProps.GetQualityLevel();
                                var maxQualityLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetMaxQualityLevelForQuality(upgradedQuality);

                                if (maxQualityLevel == upgradedQualityLevel)
                                {
                                    CheckMissionCompleted(list, ref data);
                                }
                            }
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    //Sirve para chequear cuando se cierra una partida si se ha completado alguna misión de mejora que se haya podido quedar descolgada
    private void CheckHistoricalUgradePlayers(IList<ChallengeMissionUserData> list)
    {
        // Scans only the current team's playerDatas, and each qualifying player adds one step.
        // LevelUpPlayer entries whose missionParam3 is below 0 are not rechecked here.
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        if (userData.players.Count == 0)
        {
            return;
        }
        
        ChallengeMissionUserData data;
        
        var equipedPlayersList = userData.GetCurrentTeamData().playerDatas;

        for (int i = 0; i < list.Count; i++)
        {
            data = list[i];

            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    //vamos a gestionar tensiones diferentes
                    case MissionType.LevelUpPlayer:
                        
                        // Level target without a quality: every equipped player at or above the
                        // target adds one. Example: target 3, goal 2 and levels 1, 4, 5 reach the
                        // goal at the second qualifying player.
                        if (string.IsNullOrEmpty(data.missionParam2) && data.missionParam3 >= 0)
                        {
                            //any player
                            var params3 = data.missionParam3;
                            PlayerDataProps actualPlayer = null;

                            for (int j = 0; j < equipedPlayersList.Length; j++)
                            {
                                // Stops crediting once the entry is complete, so the remaining
                                // players trigger no further notifications.
                                if (data.missionProgress < data.missionComplete)
                                {
                                    actualPlayer = equipedPlayersList[j];

                                    if (params3 <= actualPlayer.GetQualityLevel())
                                    {
                                        CheckMissionCompleted(list, ref data);
                                    }
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(data.missionParam2) && data.missionParam3 >= 0)
                        {   
                            // With a named quality, a player must have that quality and a level at
                            // or above the target; unknown names fall back to COMMON.
                            var paramsQ = Enum.IsDefined(typeof(PlayerQuality), data.missionParam2) ? (PlayerQuality)Enum.Parse(typeof(PlayerQuality), data.missionParam2) : PlayerQuality.COMMON;
                            var paramsQL = data.missionParam3;

                            PlayerDataProps actualPlayer = null;
                            
                            for (int j = 0; j < equipedPlayersList.Length; j++)
                            {
                                if (data.missionProgress < data.missionComplete)
                                {
                                    actualPlayer = equipedPlayersList[j];
                                    var actualQuality = actualPlayer.quality;

                                    if (paramsQ == actualQuality && paramsQL <= actualPlayer.GetQualityLevel())
                                    {
                                        CheckMissionCompleted(list, ref data);
                                    }
                                }
                            }
                        }

                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Adds one to OpenBoosterPack entries for each pack opened.
    /// </summary>
    private void CheckBoosterPack(IList<ChallengeMissionUserData> list, BoosterPackType boosterPackType)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.OpenBoosterPack:
                        // missionParam2 names a BoosterPackType. An unnamed or unknown value
                        // becomes None, which accepts any pack, while a named type must equal
                        // boosterPackType.
                        BoosterPackType boosterPackParam = Enum.IsDefined(typeof(BoosterPackType), data.missionParam2) ? (BoosterPackType)Enum.Parse(typeof(BoosterPackType), data.missionParam2) : BoosterPackType.None;
                        if (boosterPackParam == BoosterPackType.None)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        else if (boosterPackParam != BoosterPackType.None && boosterPackParam == boosterPackType)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    private void CheckSubstitution(IList<ChallengeMissionUserData> list)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.Substitution:
                        CheckMissionCompleted(list, ref data);
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// The sign of amount picks the mission type, and SpendSkullies receives the magnitude.
    /// Example: amount -30 adds 30 to SpendSkullies and nothing to EarnSkullies.
    /// </summary>
    private void CheckEarnSkullies(IList<ChallengeMissionUserData> list, int amount)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.EarnSkullies:
                        if (amount > 0)
                        {
                            CheckMissionCompleted(list, ref data, amount);
                        }
                        break;
                    case MissionType.SpendSkullies:
                        if (amount < 0)
                        {
                            CheckMissionCompleted(list, ref data, System.Math.Abs(amount));
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// CompleteTournament uses two optional filters: missionParam2 as the cup id and missionParam3
    /// as the difficulty, where -1 means any difficulty.
    /// </summary>
    private void CheckTournamentCompleted(IList<ChallengeMissionUserData> list, string cupId, int difficultyLevel)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.CompleteTournament:
                        // Neither filter is set: every completed tournament counts.
                        if (string.IsNullOrEmpty(data.missionParam2) && data.missionParam3 == -1)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        else if (string.IsNullOrEmpty(data.missionParam2) && data.missionParam3 >= 0)
                        {
                            // Difficulty only: any cup completed at that difficulty counts.
                            if (difficultyLevel == data.missionParam3)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        else if (data.missionParam3 == -1 && !string.IsNullOrEmpty(data.missionParam2))
                        {
                            // Cup only: that cup counts at any difficulty.
                            if (cupId == data.missionParam2)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        else if (cupId == data.missionParam2 && difficultyLevel == data.missionParam3)
                        {
                            // Both filters are set: the cup and the difficulty must both match.
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// PlayMatchWith counts one match when at least missionParam3 of the starters share the quality
    /// named in missionParam2, which becomes COMMON when the name is unknown.
    /// </summary>
    private void CheckPlayMatchWith(IList<ChallengeMissionUserData> list, TeamData teamData)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.PlayMatchWith:
                        // 7 es la longitud del array de titulares
                        int paramPlayerForQualityCount = 0;
                        PlayerQuality paramPlayerForQuality = Enum.IsDefined(typeof(PlayerQuality), data.missionParam2) ? (PlayerQuality)Enum.Parse(typeof(PlayerQuality), data.missionParam2) : PlayerQuality.COMMON;
                        
                        int teamDataLen = 7;
                        PlayerDataProps playerDataProps = null;
                        
                        // Counting runs only when playerDatas holds more than seven entries;
                        // otherwise the count stays 0, and only a missionParam3 of 0 or less
                        // passes.
                        if (teamDataLen < teamData.playerDatas.Length)
                        {
                            for (int i = 0; i < teamDataLen; i++)
                            {
                                playerDataProps = teamData.playerDatas[i];
                                if (playerDataProps.quality == paramPlayerForQuality)
                                {
                                    paramPlayerForQualityCount++;
                                }
                            }
                        }

                        // Example: missionParam2 "RARE", missionParam3 3 and three RARE players
                        // among the first seven count one match.
                        if (paramPlayerForQualityCount >= data.missionParam3)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Returns at once when the list is null. CollectionablePlayers adds one per call, and
    /// CompletePlayerCollection checks whether the album category of the given card is now fully
    /// owned.
    /// </summary>
    private void CheckCollectionablePlayers(IList<ChallengeMissionUserData> list, PlayerDataProps player)
    {
        if (list == null) { return; }
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.CollectionablePlayers:
                        // When no category is set, any call counts, even with a null player. A set
                        // category needs a player whose definition's albumCategory equals it.
                        if (string.IsNullOrEmpty(data.missionParam2) || (!string.IsNullOrEmpty(data.missionParam2) && player != null && player.GetPropertiesDef().albumCategory == data.missionParam2))
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;

                    case MissionType.CompletePlayerCollection:
                        // Without a player there is no album category to check.
                        if (player == null) { break; }
                        // Starts as complete. It is cleared by any collectable master entry in the
                        // same album category, as judged by StringUtil.Compare, whose Id is
                        // missing from playersCards. Entries whose CollectablePack maps to None
                        // are ignored.
                        bool completed = true;
                        var albumCategory = player.GetPropertiesDef().albumCategory;
                        var listPlayers = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries;
                        for (int i = 0; i < listPlayers.Count; i++)
                        {
                            var playerPropsDic = listPlayers[i].playerPropsDic;
                            var collectable = (CollectableTypes)MiniJSONUtils.GetInt32(playerPropsDic, "CollectablePack", 0);
                            var albumCat = MiniJSONUtils.GetString(playerPropsDic, "AlbumCategory", string.Empty);

                            if (collectable != CollectableTypes.None && StringUtil.Compare(albumCat, albumCategory) == 0 && !userData.playersCards.Contains(listPlayers[i].Id))
                            {
                                completed = false;
                            }
                        }

                        if (completed)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Rebuilds collection progress from the cards already owned instead of a single new card.
    /// Unlike CheckCollectionablePlayers, it does not call CheckGlobalMissionBar.
    /// </summary>
    private void CheckHistoricalCollectablePlayer(IList<ChallengeMissionUserData> list)
    {
        if (list == null) { return; }
        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        PlayerPropertiesEntry foundPlayer = null;

        for (int i = 0; i < list.Count; i++)
        {
            foundPlayer = null;
            var data = list[i];

            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.CollectionablePlayers:
                        // Each owned card in the matching category adds one until the goal is
                        // reached, so five matching cards against a goal of 3 stop at 3.
                        foreach (var id in userData.playersCards)
                        {
                            foundPlayer = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(id);
                            if (string.IsNullOrEmpty(data.missionParam2) || (!string.IsNullOrEmpty(data.missionParam2) && foundPlayer.albumCategory == data.missionParam2))
                            {
                                if (data.missionProgress < data.missionComplete)
                                {
                                    CheckMissionCompleted(list, ref data);
                                }
                            }
                        }
                        break;

                    case MissionType.CompletePlayerCollection:
                        // Adds one step for each album category marked activeOnAlbum whose
                        // collectable players are all owned; two fully owned categories add two.
                        IList<AlbumCategoriesEntry> albumCategoryEntries = MasterList<AlbumCategoriesMasterList, AlbumCategoriesEntry>.Instance.Entries;
                        foreach (var albumCategory in albumCategoryEntries)
                        {
                            if (albumCategory.activeOnAlbum)
                            {
                                List<PlayerPropertiesEntry> listPlayers = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries;
                                bool completed = true;
                                foreach (PlayerPropertiesEntry playerEntry in listPlayers)
                                {
                                    var playerPropsDic = playerEntry.playerPropsDic;
                                    var collectable = (CollectableTypes)MiniJSONUtils.GetInt32(playerPropsDic, "CollectablePack", 0);

                                    if (collectable != CollectableTypes.None && StringUtil.Compare(playerEntry.albumCategory, albumCategory.Id) == 0 && !userData.playersCards.Contains(playerEntry.Id))
                                    {
                                        completed = false;
                                    }
                                }

                                if (completed)
                                {
                                    CheckMissionCompleted(list, ref data);
                                }
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// ConvertGoalsWith looks up the owner key from missionParam2 and adds one per call in which
    /// that owner scored at least missionComplete goals. Example: with missionComplete 3, a match
    /// where the owner scores 3 or more moves progress by one.
    /// </summary>
    private void CheckGoalsByOwner(IList<ChallengeMissionUserData> list, IDictionary<string, int> goalsByOwners)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.ConvertGoalsWith:
                        if (goalsByOwners.ContainsKey(data.missionParam2))
                        {
                            int goals = goalsByOwners[data.missionParam2];
                            if (goals >= data.missionComplete)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Every call adds one to each unfinished HealPlayer entry.
    /// </summary>
    private void CheckHealPlayer(IList<ChallengeMissionUserData> list)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.HealPlayer:
                        CheckMissionCompleted(list, ref data);
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Each team A player whose playerId equals missionParam2 and who is not injured adds one.
    /// </summary>
    private void CheckPlayersStatus(IList<ChallengeMissionUserData> list, PlayerDataProps[] playerDataPropsTeamA, PlayerDataProps[] playerDataPropsTeamB)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.PlayerMustNotBeInjured:
                        foreach (PlayerDataProps player in playerDataPropsTeamA)
                        {
                            if (player.playerId == data.missionParam2 && !player.IsInjured())
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// amount goes straight into CheckMissionCompleted, where the clamp keeps progress within
    /// 0..missionComplete, so a negative amount lowers progress.
    /// </summary>
    private void CheckSacrifice(IList<ChallengeMissionUserData> list, int amount)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.Sacrifice:
                        CheckMissionCompleted(list, ref data, amount);
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// CompleteDailyMission and CompleteMissionBar each advance by one for every mission completion
    /// that reaches RegisterMissions.
    /// </summary>
    private void CheckMissions(IList<ChallengeMissionUserData> list)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.CompleteDailyMission:
                        CheckMissionCompleted(list, ref data);
                        break;

                    case MissionType.CompleteMissionBar:
                        CheckMissionCompleted(list, ref data);
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// CompleteMissionBar entries also advance here, once per RegisterMissionsBar call, on top of
    /// the steps they receive in CheckMissions.
    /// </summary>
    private void CheckMissionBar(IList<ChallengeMissionUserData> list)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.CompleteMissionBar:
                        CheckMissionCompleted(list, ref data);
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Adds one to CatchPenaltyKicks entries only for events on Team2.
    /// </summary>
    private void CheckCatchPenaltyKicks(IList<ChallengeMissionUserData> list, TeamSide ts)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.CatchPenaltyKicks:
                        if (ts == TeamSide.Team2)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Adds one to SweepSteal entries only for events on Team1.
    /// </summary>
    private void CheckSweepSteal(IList<ChallengeMissionUserData> list, TeamSide ts)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.SweepSteal:
                        if (ts == TeamSide.Team1)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Adds one to SkillShot entries only for special kicks on Team1.
    /// </summary>
    private void CheckSpecialKick(IList<ChallengeMissionUserData> list, TeamSide ts)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.SkillShot:
                        if (ts == TeamSide.Team1)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Adds one to CatchGoalKicks entries only for catches reported on Team1.
    /// </summary>
    private void CheckCatchGoalKick(IList<ChallengeMissionUserData> list, TeamSide ts)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.CatchGoalKicks:
                        if (ts == TeamSide.Team1)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Adds one to Tackle entries only for events on Team2.
    /// </summary>
    private void CheckTackle(IList<ChallengeMissionUserData> list, TeamSide ts)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.Tackle:
                        if (ts == TeamSide.Team2)
                        {
                            CheckMissionCompleted(list, ref data);
                        }
                        break;
                }
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    /// <summary>
    /// Tracks a streak of consecutive passes between different Team1 players. It returns early when
    /// UserData or the list is null.
    /// </summary>
    private void CheckUninterruptedPasses(IList<ChallengeMissionUserData> list, PlayerLogic playerOwner, PlayerLogic lastPlayerOwner)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        if (userData == null)
        {
            return;
        }

        if (list == null)
        {
            return;
        }

        for (int index = 0; index < list.Count; index++)
        {
            var data = list[index];
            if (data.missionProgress < data.missionComplete)
            {
                switch (data.missionType)
                {
                    case MissionType.UninterruptedPasses:
                        // Both holders must be known and different; the same holder reported twice
                        // neither adds to nor resets the streak.
                        if (playerOwner != null
                            && lastPlayerOwner != null && playerOwner != lastPlayerOwner)
                        {
                            // A pass between two Team1 players adds one to the streak.
                            if (playerOwner.GetTeamSide() == lastPlayerOwner.GetTeamSide()
                                && playerOwner.GetTeamSide() == TeamSide.Team1)
                            {
                                CheckMissionCompleted(list, ref data);
                            }
                            else if (lastPlayerOwner.GetTeamSide() == TeamSide.Team1)
                            {//reinicializamos las pases
                                // The ball moved from Team1 to another side. The negative
                                // increment equal to the current progress clamps to 0; for
                                // example, progress 4 plus -4 gives 0. The reset still produces a
                                // notification when notifyProgressCallback is set.
                                CheckMissionCompleted(list, ref data, -data.missionProgress);
                            }
                        }

                        break;
                }
                // A streak entry can only reach missionComplete through the adding branch, so the
                // bar check can fire here only after a Team1 pass.
                CheckGlobalMissionBar(list, data);
            }
        }
    }

    #endregion CHECKS_PRIVATE
}
