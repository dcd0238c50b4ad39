/*
 * Drives the cup selection screen: it builds a list of the visible tournaments, shows one cup at a
 * time through two CupElement views that slide past each other, and fills a pooled list of event
 * rows below it (the cup itself, then its visible mini-games). InitCommon picks the starting cup,
 * and UpdateSetting loads a cup and starts a slide when given a direction. Update animates the
 * slide, runs a delayed automatic advance to a newly unlocked cup, and waits for emblem
 * generation. Play requests come back from SettingEventItem rows into PlayTournament or
 * PlayMiniGame, which fill StartMatchInfo and switch screens.
 */
using System.Collections.Generic;
using UnityEngine;
using LordLibrary.Audio;
using TMPro;
using Maingame;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class CupsScreen : ScreenWithLoading
{
    public static string GUIName = "CupsScreen";
    /// <summary>
    /// Delay in seconds, on unscaled time, before the automatic slide to a newly unlocked cup
    /// begins.
    /// </summary>
    private const float TIME_TO_TRANSITION = 0.5f;
    /// <summary>
    /// One-shot request set outside this class. InitCommon clears it and, when it was set, opens on
    /// the cup currently or last played instead of the last unlocked one.
    /// </summary>
    public static bool showLastPlayed;
    public CupElement cupElementA;
    public CupElement cupElementB;
    public LordUIButton cupArrowLeft;
    public LordUIButton cupArrowRight;
    public LordUITextMeshPro cupTitleText;
    public LordUITextMeshPro cupTitleTextShadow;
    public LordUITransitionPro screenTransition;
    public LordUITransitionPro itemsScrollTransition;
    public Transform eventItemsParent;
    public GameObject eventsItemPrefab;
    public Button closeButton;
    private Pool eventItemsPool;
    /// <summary>
    /// These are indices into tournamentsList, not into the master list. previousTournamentIndex is
    /// the cup cupElementB shows while it slides out, and maxTournamentIndex is the last valid
    /// index.
    /// </summary>
    private int currentTournamentIndex, previousTournamentIndex, maxTournamentIndex;
    /// <summary>
    /// Set when PlayTournament had to wait for emblems. Update polls the cache and performs the
    /// fixture transition once they exist.
    /// </summary>
    private bool waitingEmblemGeneration;
    /// <summary>
    /// Progress of the cup currently shown. UpdateSetting refreshes it, and LoadEventItems reads it
    /// for the lock state of the cup row.
    /// </summary>
    private TournamentsProgressData tournamentProgress;
    private ProgressManager progressManager;

    /// <summary>
    /// True while the two cup elements are sliding. This is separate from doTransition, which is
    /// the pending delay before an automatic NextCup.
    /// </summary>
    private bool transitioning;
    /// <summary>
    /// Slide endpoints in local x. InitCommon captures finalXPosA once as the resting x of
    /// cupElementA, and every slide is measured from it.
    /// </summary>
    private float finalXPosA;
    private float startXPosA;
    private float finalXPosB;
    private float startXPosB;
    public float transitionDuration = 1.0f;
    private float currentTime;
    private bool doTransition;
    private CounterTimer transitionTimer;

    /// <summary>
    /// Rows currently taken from eventItemsPool. LoadEventItems returns all of them before building
    /// the next set.
    /// </summary>
    private List<SettingEventItem> eventItemsList = new List<SettingEventItem>();
    private List<TournamentEntry> tournamentsList = new List<TournamentEntry>();

    #region ScreenWithLoading

    /// <summary>
    /// Order matters here. UpdateSetting needs the visible list and the start index, and finalXPosA
    /// is read only after UpdateSetting(0), which does not move cupElementA.
    /// </summary>
    protected override void InitCommon()
    {
        var userData = Singleton<UserDataManager>.Instance.UserData;

        base.InitCommon();

        itemsScrollTransition.gameObject.SetActive(false);
        progressManager = Singleton<ProgressManager>.Instance;

        eventItemsPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(eventsItemPrefab.name);

        cupArrowLeft.onClick.AddListener(PreviousCup);
        cupArrowRight.onClick.AddListener(NextCup);

        int visibleTitlesIndex = 0;
        // Only entries marked Visible are kept, so indices here differ from master list indices.
        // currentTournamentIndex becomes the visible position of lastTournamentUnlocked: with
        // visible entries T0 and T2 (hidden T1 skipped) and lastTournamentUnlocked equal to T2's
        // Id, the index is 1. If nothing matches, the field keeps the value it already had.
        tournamentsList = new List<TournamentEntry>();
        for (int i = 0; i < MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries.Count; i++)
        {
            if (MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries[i].Visible)
            {
                tournamentsList.Add(MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries[i]);
                if (StringUtil.Compare(userData.lastTournamentUnlocked, MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries[i].Id) == 0)
                {
                    currentTournamentIndex = visibleTitlesIndex;
                }
                visibleTitlesIndex++;
            }
        }

        // At least one visible tournament is required, because tournamentsList[0] is read next.
        maxTournamentIndex = visibleTitlesIndex - 1;

        var firstTournament = progressManager.GetTournamentProgress(tournamentsList[0].Id);
        if (!firstTournament.tournamentUnlocked)
        {
            progressManager.UnlockTournament(tournamentsList[0].Id);
        }

        if (showLastPlayed)
        {
            showLastPlayed = false;
            // A value of -1 means no cup is in progress, so the last one played is shown instead.
            if (userData.currentTournamentPlayedIndex == -1)
            {
                currentTournamentIndex = userData.lastTournamentPlayedIndex;
            }
            else
            {
                currentTournamentIndex = userData.currentTournamentPlayedIndex;
            }
        }
        else {
            if (string.IsNullOrEmpty(userData.lastTournamentUnlocked))
                userData.SetLastTournamentUnlocked();

            // The PlayerPrefs key is per tournament Id, so the slide intro plays only the first
            // time the screen opens after each new unlock. The index is stepped back one so the
            // screen opens on the preceding cup; after TIME_TO_TRANSITION, Update calls NextCup to
            // slide onto the new one.
            string tournamentTransitionKey = "DoTournamentTransition_" + userData.lastTournamentUnlocked;
            if (PlayerPrefs.GetInt(tournamentTransitionKey, 0) == 0)
            {
                PlayerPrefs.SetInt(tournamentTransitionKey, 1);
                currentTournamentIndex--; 
                doTransition = true;
                transitionTimer = new CounterTimer(TIME_TO_TRANSITION);
            }
        }

        // Reached when the newly unlocked cup is the first visible one (0 stepped back to -1).
        // There is no earlier cup to start from, so the automatic slide is cancelled and the first
        // cup is shown directly.
        if (currentTournamentIndex == -1)
        {
            currentTournamentIndex = 0;
            doTransition = false;
        }

        UpdateSetting();

        UpdateSettingArrows();

        finalXPosA = cupElementA.transform.localPosition.x;

        // If the cup tutorial is waiting for this screen, opening it counts as the awaited UI
        // action.
        if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive() && MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() == TutorialType.UI_PLAY_CUP)
        {
            TutorialPlayCup tuto = (TutorialPlayCup)MonoBehaviorSingleton<TutorialManager>.Instance.GetCurrentStep();

            if (tuto.CurrentStep == TutorialPlayCup.Step.WAITING_OPEN_CUP_SCREEN)
            {
                MonoBehaviorSingleton<TutorialManager>.Instance.OnUIAction();
            }
        }

        closeButton.onClick.AddListener(OnCloseClick);

        // The elimination notice appears once, because the flag is cleared right after the popup
        // is requested.
        if (progressManager.eliminatedFromCup == true)
        {
            var title = LordUILocalization.Instance.GetText(GUIName, "EliminatedTitle", "EliminatedTitle");
            var message = LordUILocalization.Instance.GetText(GUIName, "EliminatedMessage", "EliminatedMessage");
            LordUIMsgBoxManager.Instance.ShowPopup("MessagePopup", message, title);
            progressManager.eliminatedFromCup = false;

        }
    }

    /// <summary>
    /// SettingEventItem checks this to ignore Play clicks while a cup change is pending or
    /// animating.
    /// </summary>
    public bool IsTransitioning()
    {
        return doTransition || transitioning;
    }

    /// <summary>
    /// Called by the cup row with the chosen difficulty. The fixture screen needs tournament
    /// emblems: if they are ready right after GenerateTournamentEmblems, it opens now; otherwise
    /// Update opens it once EmblemsWereGenerated turns true.
    /// </summary>
    public void PlayTournament(int difficulty)
    {
        var userData = Singleton<UserDataManager>.Instance.UserData;
        StartMatchInfo.tournamentSelected = tournamentsList[currentTournamentIndex];
        StartMatchInfo.miniGameSelected = null;
        Debug.LogFormat("currentTournamentPlayedIndex: {0} currentTournamentPlayedDifficulty: {1} lastTournamentPlayedIndex: {2}",
            userData.currentTournamentPlayedIndex,userData.currentTournamentPlayedDifficulty, userData.lastTournamentPlayedIndex);
        userData.SetCurrentTournament(currentTournamentIndex, difficulty);
        MonoBehaviorSingleton<EmblemCache>.Instance.GenerateTournamentEmblems();

        if (MonoBehaviorSingleton<EmblemCache>.Instance.EmblemsWereGenerated())
        {
            screenTransition.gameObject.SetActive(false);
            MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("fixturescreen");
        }
        else
        {
            waitingEmblemGeneration = true;
        }
    }

    /// <summary>
    /// Called by mini-game rows. Only KickToTargets and KickBalls set a game mode, and
    /// LoadEventItems creates rows only for those two types; any other type would leave
    /// gameModeType unchanged.
    /// </summary>
    public void PlayMiniGame(MiniGamesEntry mg)
    {
        Debug.LogFormat("PlayMiniGame {0}", mg.miniGameType);
        StartMatchInfo.tournamentSelected = null;
        StartMatchInfo.miniGameSelected = mg;
        StartMatchInfo.tournamentMatchIndex = currentTournamentIndex;
        StartMatchInfo.isMultiplayerMatch = false;

        switch (mg.miniGameType)
        {
            case MiniGameType.KickToTargets:
                StartMatchInfo.gameModeType = MatchModeType.KickToTargets;
                break;
            case MiniGameType.KickBalls:
                StartMatchInfo.gameModeType = MatchModeType.KickBalls;
                break;
        }

        screenTransition.gameObject.SetActive(false);
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("minigamescreen");
    }

    public void OnCloseClick()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClose");
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("mainmenu");
    }

    /// <summary>
    /// Rebuilds the rows for the cup at currentTournamentIndex, with the cup row first and then the
    /// visible supported mini-games found by the cup's LocationId. It reads tournamentProgress, so
    /// it must run after UpdateSetting refreshes it. makeTransition replays the list's intro
    /// animation after a cup change; on the initial load the transition object stays hidden.
    /// </summary>
    void LoadEventItems(bool makeTransition = false)
    {
        for (int i = 0; i < eventItemsList.Count; i++)
        {
            var poolGo = eventItemsList[i].GetComponent<PoolGameObject>();
            poolGo.Return();
        }

        eventItemsList.Clear();

        SettingEventItem item = eventItemsPool.Retrieve().GetComponent<SettingEventItem>();
        item.InitWithTournamentEvent(tournamentsList[currentTournamentIndex], PlayTournament, tournamentProgress.tournamentUnlocked, this);
        AddEventItem(item);

        var miniGames = MasterList<MiniGamesMasterList, MiniGamesEntry>.Instance.GetMiniGamesByCupId(tournamentsList[currentTournamentIndex].LocationId);

        foreach (var mg in miniGames)
        {
            if (mg.visible)
            {
                if (mg.miniGameType == MiniGameType.KickToTargets || mg.miniGameType == MiniGameType.KickBalls)
                {
                    item = eventItemsPool.Retrieve().GetComponent<SettingEventItem>();
                    item.InitWithMiniGameEvent(mg, PlayMiniGame, this);
                    AddEventItem(item);
                }
            }
        }

        if (makeTransition)
        {
            itemsScrollTransition.gameObject.SetActive(true);
            itemsScrollTransition.Reset();
            itemsScrollTransition.StartIntroTransition();
        }
        else
        {
            itemsScrollTransition.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// SetParent keeps the world transform by default, which can change the local scale under the
    /// new parent, so the scale is reset to one.
    /// </summary>
    void AddEventItem(SettingEventItem item)
    {
        item.transform.SetParent(eventItemsParent);
        item.transform.localScale = Vector3.one;
        eventItemsList.Add(item);
    }

    protected override void OnAboutToBeHidden()
    {
    }

    #endregion

    #region SettingsManager

    /// <summary>
    /// dir is 0 for an instant change, 1 for next and -1 for previous. cupElementA always shows the
    /// new cup, and during a slide cupElementB shows the old one. With cellWidth 400, finalXPosA 0
    /// and dir 1, A starts at x 400 and B at 0, and Update moves A to 0 and B to -400. With dir -1,
    /// A starts at -400 and B ends at 400.
    /// </summary>
    private void UpdateSetting(int dir = 0)
    {
        var newTournament = tournamentsList[currentTournamentIndex];
        tournamentProgress = progressManager.GetTournamentProgress(newTournament.Id);

        if (dir == 0)
        {
            cupElementA.SetTournamentInfo(newTournament, tournamentProgress);
            cupElementA.ToggleElement(true);
            previousTournamentIndex = currentTournamentIndex;
            cupElementB.ToggleElement(false);
        }
        else
        {
            cupElementA.SetTournamentInfo(newTournament, tournamentProgress);
            cupElementA.ToggleElement(true);
            var previousTournament = tournamentsList[previousTournamentIndex];
            cupElementB.SetTournamentInfo(previousTournament, progressManager.GetTournamentProgress(previousTournament.Id));
            cupElementB.ToggleElement(true);

            transitioning = true;
            currentTime = 0;

            float cellWidth = cupElementA.GetWidth();

            var newPos = cupElementA.transform.localPosition;
            startXPosA = finalXPosA + cellWidth * dir;
            newPos.x = startXPosA;
            cupElementA.transform.localPosition = newPos;
            startXPosB = finalXPosA;
            finalXPosB = finalXPosA + cellWidth * (dir * -1);
            newPos = cupElementB.transform.localPosition;
            newPos.x = startXPosB;
            cupElementB.transform.localPosition = newPos;
        }

        var titleKey = LocationTypeHelper.GetLocationTypeName(newTournament.LocationId);
        cupTitleText.SetTags(new object[] { LordUILocalization.Instance.GetText("CupLocations", titleKey, titleKey) });
        cupTitleTextShadow.SetTags(new object[] { LordUILocalization.Instance.GetText("CupLocations", titleKey, titleKey) });

        LoadEventItems(dir != 0);
    }

    /// <summary>
    /// Each frame this finishes a pending fixture transition, runs the auto-advance delay, and
    /// animates the slide. Unscaled time keeps these running even when Time.timeScale is zero.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // waitingEmblemGeneration is cleared here, so the fixture transition is requested once.
        if (waitingEmblemGeneration && MonoBehaviorSingleton<EmblemCache>.Instance.EmblemsWereGenerated())
        {
            waitingEmblemGeneration = false;
            Debug.LogFormat("End emblem generation. frm: {0}", Time.frameCount);
            screenTransition.gameObject.SetActive(false);
            MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("fixturescreen");
        }

        // The delay and the slide never run in the same frame. NextCup here starts the slide,
        // which animates from the next frame on.
        if (doTransition)
        {
            transitionTimer.Update(Time.unscaledDeltaTime);
            if (transitionTimer.Finished)
            {
                doTransition = false;
                NextCup();
            }
        }
        else if(transitioning)
        {
            // Both elements are eased with the elapsed time, their distance, their start x and the
            // shared duration. Once the duration has passed, the outgoing element is hidden.
            currentTime += Time.unscaledDeltaTime;
            var pos = cupElementA.transform.localPosition;
            pos.x = MathUtils.ExpEaseOut(currentTime, finalXPosA - startXPosA, startXPosA, transitionDuration);
            cupElementA.transform.localPosition = pos;

            pos = cupElementB.transform.localPosition;
            pos.x = MathUtils.ExpEaseOut(currentTime, finalXPosB - startXPosB, startXPosB, transitionDuration);
            cupElementB.transform.localPosition = pos;

            if (currentTime >= transitionDuration)
            {
                transitioning = false;
                cupElementB.ToggleElement(false);
            }
        }
    }

    /// <summary>
    /// With three visible cups (max 2), index 0 shows only the right arrow, index 1 shows both, and
    /// index 2 shows only the left.
    /// </summary>
    private void UpdateSettingArrows()
    {
        cupArrowLeft.gameObject.SetActive(currentTournamentIndex > 0);
        cupArrowRight.gameObject.SetActive(currentTournamentIndex < maxTournamentIndex);
    }

    public void NextCup()
    {
        previousTournamentIndex = currentTournamentIndex;
        currentTournamentIndex++;

        if (currentTournamentIndex > maxTournamentIndex)
            currentTournamentIndex = maxTournamentIndex;

        UpdateSetting(1);
        UpdateSettingArrows();
    }

    public void PreviousCup()
    {
        previousTournamentIndex = currentTournamentIndex;
        currentTournamentIndex--;

        if (currentTournamentIndex < 0)
            currentTournamentIndex = 0;

        UpdateSetting(-1);
        UpdateSettingArrows();
    }

    /// <summary>
    /// After any LoadEventItems the first row is the cup row, so this returns its Play button. It
    /// is null only before any rows exist.
    /// </summary>
    public GameObject GetFirstSettingPlayButton()
    {
        if (eventItemsList.Count == 0)
            return null;

        return eventItemsList[0].playButton.gameObject;
    }

    #endregion

    /// <summary>
    /// Re-initialises the screen only when cheats are on. The arrow listeners are removed first
    /// because InitCommon adds them again; otherwise each click would change the cup more than
    /// once.
    /// </summary>
    public void Reset()
    {
        if (Cheats.IsCheatsOn())
        {
            OnAboutToBeHidden();
            cupArrowLeft.onClick.RemoveAllListeners();
            cupArrowRight.onClick.RemoveAllListeners();
            InitCommon();
        }
    }
}
