/*
 * A row in the cup screen list, showing either a cup with a difficulty selector or a mini-game
 * with its high score. CupsScreen picks the role by calling InitWithTournamentEvent or
 * InitWithMiniGameEvent on a pooled instance, and a null miniGameInfo marks the row as a cup for
 * OnPlayClick. A cup's Play click passes checks against the cup in progress and optional
 * confirmation popups before playCallback receives the selected difficulty; a mini-game row calls
 * its callback straight away. Difficulty runs from 0 to 3 and can be played only up to the highest
 * level reached.
 */
using System;
using UnityEngine;
using LordLibrary.Audio;
using UnityEngine.UI;
using TMPro;

public class SettingEventItem : MonoBehaviour
{
    public LordUILayout typeLayout;
    public LordUILayout iconActiveLayout;
    public LordUILayout difficultyLayout;

    public LordUIButton playButton;
    public LordUIButton difArrowLeft;
    public LordUIButton difArrowRight;
    public GameObject difficultyGO;
    public GameObject difficultyBlocker;

    public LordUITextMeshPro titleText;
    public LordUITextMeshPro descriptionText;
    public LordUITextMeshPro playButtonText;
    public LordUITextMeshPro minigameScoreText;

    public Image cupImage;

    /// <summary>
    /// The cup's LocationId as an int. It is compared with UserData.currentTournamentPlayedIndex to
    /// decide whether this row is the cup in progress.
    /// </summary>
    private int tournamentIdx;
    private Action<int> playCallback;
    private Action<MiniGamesEntry> playMiniGameCallback;
    /// <summary>
    /// The arrow handlers keep this within 0 to 3, and highestDifficulty is the most the player may
    /// start.
    /// </summary>
    private int difficultySelected;
    private int highestDifficulty;
    private MiniGamesEntry miniGameInfo;
    private CupsScreen cupsScreen;

    /// <summary>
    /// Rows are pooled, so the mini-game info, button listeners and difficulty selection left by an
    /// earlier use are overwritten here.
    /// </summary>
    public void InitWithTournamentEvent(TournamentEntry tournamentEntry, Action<int> playCallback, bool eventUnlocked, CupsScreen cupsScreen)
    {
        this.cupsScreen = cupsScreen;
        miniGameInfo = null;
        typeLayout.LoadFromLayout("Cup");
        SetActiveState(eventUnlocked);
        difficultyGO.SetActive(eventUnlocked);

        if (!eventUnlocked)
        {
            descriptionText.gameObject.SetActive(true);
            string unlockLevel = string.Format(LordUILocalization.Instance.GetText(CupsScreen.GUIName, "UnlockDescription", "{0}"), tournamentEntry.UnlockLevel);
            descriptionText.SetTags(new object[] { unlockLevel });
        }

        // Listeners are cleared before adding; otherwise a reused row would call each handler once
        // per earlier init.
        difArrowLeft.onClick.RemoveAllListeners();
        difArrowRight.onClick.RemoveAllListeners();
        playButton.onClick.RemoveAllListeners();

        difArrowLeft.onClick.AddListener(PrevDifficulty);
        difArrowRight.onClick.AddListener(NextDifficulty);
        playButton.onClick.AddListener(OnPlayClick);
        this.playCallback = playCallback;

        titleText.SetTags(new object[] { LordUILocalization.Instance.GetText("Cups", tournamentEntry.Id, tournamentEntry.Id) });

        cupImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(tournamentEntry.CupIcon);
        tournamentIdx = (int)tournamentEntry.LocationId;

        TournamentsProgressData progress = Singleton<UserDataManager>.Instance.GetTorunamentProgress(tournamentEntry.Id);
        highestDifficulty = progress.highestDifficultyLevel;

        // Resumes the difficulty of the run in progress when this is that cup, and otherwise
        // starts at the highest reached. For example, with highestDifficulty 2 and a run in
        // progress on this cup at 1, it selects 1 and labels the button CONTINUE. If another cup
        // is in progress, it selects 2 and shows PLAY.
        if (Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex == tournamentIdx)
        {
            difficultySelected = Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedDifficulty;
        }
        else
        {
            difficultySelected = highestDifficulty;
        }


        if (Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex == tournamentIdx &&
            Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedDifficulty == difficultySelected)
        {
            playButtonText.text = LordUILocalization.Instance.GetText("CommonOptions", "ContinueLabel", "CONTINUE");
        }
        else
        {
            playButtonText.text = LordUILocalization.Instance.GetText("CommonOptions", "Play", "PLAY");
        }

        // UpdateDifficulty sets playButton.interactable itself, so it is skipped for a locked cup
        // to keep the button disabled by SetActiveState.
        if (eventUnlocked)
        {
            UpdateDifficulty();
        }
    }

    public void InitWithMiniGameEvent(MiniGamesEntry mg, Action<MiniGamesEntry> playMiniGameCallback, CupsScreen cupsScreen)
    {
        this.cupsScreen = cupsScreen;
        miniGameInfo = mg;
        typeLayout.LoadFromLayout("MiniGame");

        // The icon name is the entry's icon, followed by -dif and the numeric difficulty.
        cupImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon($"{mg.icon}-dif{(int)mg.difficulty}");

        // Mini-games unlock by player level alone, not by cup progress.
        bool eventUnlocked = Singleton<UserDataManager>.Instance.UserData.userLevel >= mg.unlockLevel;

        SetActiveState(eventUnlocked);

        if (!eventUnlocked)
        {
            descriptionText.gameObject.SetActive(true);
            string unlockLevel = string.Format(LordUILocalization.Instance.GetText("MiniGames", "UnlockDescription", "{0}"), mg.unlockLevel);
            descriptionText.SetTags(new object[] { unlockLevel });
        }
        else
        {
            descriptionText.SetTags(new object[] { LordUILocalization.Instance.GetText("MiniGames", $"{mg.miniGameType}Desc", string.Empty) });
        }

        titleText.SetTags(new object[] { LordUILocalization.Instance.GetText("MiniGames", mg.miniGameType.ToString(), mg.miniGameType.ToString()) });
        SetHighScore(mg);

        playButton.onClick.RemoveAllListeners();
        playButton.onClick.AddListener(OnPlayClick);
        playButtonText.text = LordUILocalization.Instance.GetText("CommonOptions", "Play", "PLAY");
        this.playMiniGameCallback = playMiniGameCallback;
    }

    /// <summary>
    /// The high score arrays are indexed by difficulty number. An index past the array's end, or a
    /// type other than the two listed, shows 0.
    /// </summary>
    private void SetHighScore(MiniGamesEntry mg)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;
        int difNumber = (int)mg.difficulty;
        int highScore = 0;

        switch (mg.miniGameType)
        {
            case MiniGameType.KickToTargets:
                if (difNumber < userData.kickToTargetsHighScore.Length)
                    highScore = userData.kickToTargetsHighScore[difNumber];
                break;

            case MiniGameType.KickBalls:
                if (difNumber < userData.kickBallsHighScore.Length)
                    highScore = userData.kickBallsHighScore[difNumber];
                break;
        }

        minigameScoreText.SetTags(new object[] { string.Format(LordUILocalization.Instance.GetText("MiniGames", "Highscore", "Highscore"), highScore) });
    }

    void OnPlayClick()
    {
        // Clicks during a cup change are ignored, so a row cannot start a cup that is sliding out.
        if (cupsScreen.IsTransitioning()) return;
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        if(miniGameInfo == null) {
            // During the tutorial the cup is selected directly, skipping the progress and rules
            // popups. Outside the tutorial, the cup path runs only when
            // GameConstants.SubstitutionsOnCup is true; otherwise the click only plays the sound.
            if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
            {
                SelectTournament();
            }
            else if (GameConstants.SubstitutionsOnCup)
            {
                Debug.LogFormat("currentTournamentPlayedIndex: {0} currentTournamentPlayedDifficulty: {1} tournamentIdx: {2} difficultySelected: {3}",
                    Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex,
                    Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedDifficulty, tournamentIdx, difficultySelected);
                // No confirmation is needed when no cup is in progress (-1) or when this is the
                // same cup at the same difficulty. Any other choice replaces the run in progress,
                // so the player must answer Yes first.
                if (Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex == -1 ||
                        (Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex == tournamentIdx &&
                        Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedDifficulty == difficultySelected)
                   )
                {
                    EnterNewTournament();
                }
                else
                {
                    var title = LordUILocalization.Instance.GetText(CupsScreen.GUIName, "ConfirmTitle", "CONFIRM");
                    var message = LordUILocalization.Instance.GetText(CupsScreen.GUIName, "LoseProgress", "If you enter in this cup you will lose the progress on the current active cup");
                    LordUIMsgBoxManager.Instance.ShowPopup("ConfirmPopup", message, title, null, (LordUIMsgBox popup, MsgBoxResult result) => {
                        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
                        if (result == MsgBoxResult.Yes)
                        {
                            EnterNewTournament();
                        }
                    }, null, true);
                }
            }
            
        }
        else
        {
            playMiniGameCallback.Invoke(miniGameInfo);
        }
    }
    
    /// <summary>
    /// Difficulty 0, or continuing the current run, starts at once. A new run at difficulty 1 to 3
    /// first shows the cup rules popup and goes ahead only on Yes. Both paths set showCupFixture
    /// before selecting.
    /// </summary>
    void EnterNewTournament()
    {
        if (difficultySelected == 0 || 
            (Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex == tournamentIdx && 
                Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedDifficulty == difficultySelected))
        {
            Singleton<UserDataManager>.Instance.UserData.showCupFixture = true;
            SelectTournament();
        }
        else
        {
            LordUIMsgBoxManager.Instance.ShowPopup("CupRulesPopup", (LordUIMsgBox popup, MsgBoxResult result) => {
                   if (result == MsgBoxResult.Yes)
                   {
                       Singleton<UserDataManager>.Instance.UserData.showCupFixture = true;
                       SelectTournament();
                   }
            });
        }
    }

    void SelectTournament()
    {
        // Hands the difficulty to the callback (CupsScreen.PlayTournament); does nothing when
        // playCallback is null.
        playCallback?.Invoke(difficultySelected);
    }

    /// <summary>
    /// Sets only the icon look and the button. Locking by difficulty is applied afterwards by
    /// UpdateDifficulty.
    /// </summary>
    private void SetActiveState(bool unlocked)
    {
        if (unlocked)
        {
            iconActiveLayout.LoadFromLayout("Active");
            playButton.interactable = true;
        }
        else
        {
            iconActiveLayout.LoadFromLayout("Locked");
            playButton.interactable = false;
        }
    }

    #region DifficultySelector
    /// <summary>
    /// Stops at 3. The label is recomputed because moving onto or off the in-progress difficulty
    /// switches between CONTINUE and PLAY.
    /// </summary>
    public void NextDifficulty()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        if (difficultySelected < 3)
            difficultySelected++;

        if (Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex == tournamentIdx &&
            Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedDifficulty == difficultySelected)
        {
            playButtonText.text = LordUILocalization.Instance.GetText("CommonOptions", "ContinueLabel", "CONTINUE");
        }
        else
        {
            playButtonText.text = LordUILocalization.Instance.GetText("CommonOptions", "Play", "PLAY");
        }
        
        UpdateDifficulty();
    }

    /// <summary>
    /// Mirrors NextDifficulty, with a floor of 0.
    /// </summary>
    public void PrevDifficulty()
    {
        MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiClick");
        if (difficultySelected > 0)
            difficultySelected--;

        if (Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedIndex == tournamentIdx &&
            Singleton<UserDataManager>.Instance.UserData.currentTournamentPlayedDifficulty == difficultySelected)
        {
            playButtonText.text = LordUILocalization.Instance.GetText("CommonOptions", "ContinueLabel", "CONTINUE");
        }
        else
        {
            playButtonText.text = LordUILocalization.Instance.GetText("CommonOptions", "Play", "PLAY");
        }

        UpdateDifficulty();
    }

    /// <summary>
    /// The arrows hide at each end of 0 to 3, and the layout is picked by the DiffcultyNames member
    /// name for the number. With highestDifficulty 1, selecting 2 shows the blocker and disables
    /// Play, and selecting 1 enables it again.
    /// </summary>
    private void UpdateDifficulty()
    {
        difArrowLeft.gameObject.SetActive(difficultySelected != 0);
        difArrowRight.gameObject.SetActive(difficultySelected != 3);

        difficultyLayout.LoadFromLayout(((DiffcultyNames)difficultySelected).ToString());

        bool unlocked = difficultySelected <= highestDifficulty;

        difficultyBlocker.SetActive(!unlocked);
        playButton.interactable = unlocked;
    }

    #endregion
}
