/*
 * Runs the in-match pause menu. It sets up resume, abandon, switch-player, how-to-play and
 * missions buttons, and turns some of them off by game mode. Abandoning asks for confirmation
 * first, and the confirm callback leaves the match in a way that depends on the mode. It also owns
 * the missions and switch-player sub-panels, clears their UI when the screen hides, and lets them
 * be closed one at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : LordUIScreen
{
	public static string GUIName = "PauseScreen";

    public LordUIButton closeButton;
    public LordUIButton resumeButton;
    public LordUIButton abandonMatchButton;
    public LordUIButton switchPlayerButton;
	public LordUIButton howToPlayButton;
    public LordUIButton missionsButton;
    public GameObject pausePanel;
    public SwitchPlayerInGamePanel switchPlayerPanel;
    public MissionsResumePanel missionsResumePanel;

	/// <summary>
	/// Read by SwitchPlayerInGamePanel through IsPauseUIHidden to decide whether closing it should
	/// also resume the match.
	/// </summary>
	bool isPauseUIVisible = true;

	protected override void InitCommon()
    {
        // Close and resume run OnCloseButton before their screen transition, so the match is
        // unpaused as the menu leaves.
        closeButton.BeforeTransitionCallback = OnCloseButton;
        resumeButton.BeforeTransitionCallback = OnCloseButton;
        abandonMatchButton.onClick.AddListener(OnAbandonMatch);
        switchPlayerButton.onClick.AddListener(OnSwitchPlayer);
		howToPlayButton.onClick.AddListener(OnHowToPlaytClick);
        missionsButton.onClick.AddListener(OnMissionsClicked);

        switchPlayerPanel.gameObject.SetActive(false);
        // Both sub-panels start closed every time the screen is built.
        missionsResumePanel.Hide();
        
        bool tutorial = StartMatchInfo.gameModeType == MatchModeType.TutorialFinalMatch;
        abandonMatchButton.interactable = !tutorial;
        switchPlayerButton.interactable = !tutorial;
        missionsButton.interactable = !tutorial;
       
        // This assignment replaces the tutorial-based value set above, so the switch-player button
        // is interactable only in Classic7vs7, whatever the tutorial flag.
        switchPlayerButton.interactable =
            StartMatchInfo.gameModeType == MatchModeType.Classic7vs7;
    }

    private void OnCloseButton()
    {
        MonoBehaviorSingleton<MatchManager>.Instance.SetPause(false);
    }

    private void OnAbandonMatch()
    {
        var locSys = LordUILocalization.Instance;

        // The challenge-style modes use the generic exit question, while other modes warn about
        // forfeiting. Both use the same title.
        if (StartMatchInfo.gameModeType == MatchModeType.ShooterPenaltyChallenge ||
        StartMatchInfo.gameModeType == MatchModeType.KickToTargets ||
        StartMatchInfo.gameModeType == MatchModeType.KickBalls)
        {
            var popupTitle = locSys.GetText("PauseScreen", "ForfeitMatchTitle", "ForfeitMatchTitle");       
            var popupBody = locSys.GetText("PauseScreen", "ExitDescription", "Are you sure?");
            ShowConfirmPopup(popupTitle, popupBody);
        }
        else
        {
            var popupTitle = locSys.GetText("PauseScreen", "ForfeitMatchTitle", "ForfeitMatchTitle");
            var popupBody = locSys.GetText("PauseScreen", "ForfeitMatchMessage", "ForfeitMatchMessage");
            ShowConfirmPopup(popupTitle, popupBody);
        }
    }

    private void ShowConfirmPopup(string confirmTitle, string confirmMessage)
    {
        LordUIMsgBoxManager.Instance.ShowPopup("ConfirmPopup", confirmMessage, confirmTitle,
            null, OnConfirmPopupClose);
    }

    /// <summary>
    /// Runs only on OK. Event challenges are marked not played if they have milestones and lost if
    /// not, then return to the manager scene on the missions screen. KickToTargets and KickBalls
    /// simply return to the manager scene. Any other match counts as abandoned: normal time scale
    /// is restored, the score is forced to 0-3, and the match is ended through time-over and
    /// unpause.
    /// </summary>
    private void OnConfirmPopupClose(LordUIMsgBox popup, MsgBoxResult result)
    {
        if (result != MsgBoxResult.OK)
        {
            return;
        }

        if (MonoBehaviorSingleton<EventChallengeManager>.Instance.isPlaying)
        {
            if (MonoBehaviorSingleton<EventChallengeManager>.Instance.currentOpenedEvent is
                IEventChallengeMilestones
                && (MonoBehaviorSingleton<EventChallengeManager>.Instance.currentOpenedEvent as
                IEventChallengeMilestones).HasMilestones())
            {
                MonoBehaviorSingleton<EventChallengeManager>.Instance.SetOpenedEventNotPlayed();
            }
            else
            {
                MonoBehaviorSingleton<EventChallengeManager>.Instance.SetOpenedEventLost();
            }

            MonoBehaviorSingleton<GameLogic>.Instance.LoadManagerSceneWithMissionsScreen();
        }
        else if (StartMatchInfo.gameModeType == MatchModeType.KickToTargets ||
            StartMatchInfo.gameModeType == MatchModeType.KickBalls)
        {
            MonoBehaviorSingleton<GameLogic>.Instance.LoadManagerScene();
        }
        else
        {
            Singleton<ProgressManager>.Instance.matchAbandoned = true;
            Time.timeScale = 1f;
            MonoBehaviorSingleton<Scoreboard>.Instance.SetScore(0, 3);
            MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back");
            MonoBehaviorSingleton<MatchManager>.Instance.SetTimeOver();
            MonoBehaviorSingleton<MatchManager>.Instance.SetPause(false);
        }
    }

    private void OnSwitchPlayer()
    {
        switchPlayerPanel.Init();
    }

    /// <summary>
    /// Releases pooled portraits and the mission and challenge UI elements that
    /// MissionsResumePanel.Show created, so they do not pile up when the screen is shown again.
    /// </summary>
    protected override void OnAboutToBeHidden()
    {
        switchPlayerPanel.ReturnPoolObjects();
        MonoBehaviorSingleton<MissionManager>.Instance.ClearMissionsUIElements();
        MonoBehaviorSingleton<ChallengeManager>.Instance.ClearChallengesUIElements();
    }

	/// <summary>
	/// The screen is opened before picking the page, because the page is chosen on the returned
	/// instance. Shootout modes get the shootouts page, KickBalls gets passes, and every other mode
	/// gets the action page.
	/// </summary>
	private void OnHowToPlaytClick()
	{
		LordUI howToPlayScreenUI = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(HowToPlayScreen.GUIName);
		HowToPlayScreen htpScreen = howToPlayScreenUI.GetComponent<HowToPlayScreen>();

        if (StartMatchInfo.gameModeType == MatchModeType.KickToTargets ||
            StartMatchInfo.gameModeType == MatchModeType.ShooterPenaltyChallenge)
        {
            htpScreen.ShowShootoutsPage();
        }
        else if (StartMatchInfo.gameModeType == MatchModeType.KickBalls)
        {
            htpScreen.ShowPassesPage();
        }
        else
        {
            htpScreen.ShowActionGamePage();
        }
    }

	/// <summary>
	/// Hides only the menu panel; the screen stays active so a sub-panel can be shown without the
	/// menu behind it.
	/// </summary>
	public void HidePauseMenu()
	{
		pausePanel.gameObject.SetActive(false);
		isPauseUIVisible = false;
	}

    public void ShowPauseMenu()
    {
        pausePanel.gameObject.SetActive(true);
		isPauseUIVisible = true;
    }

	public bool IsPauseUIHidden()
	{
		return !isPauseUIVisible;
	}

    private void OnMissionsClicked()
    {
        missionsResumePanel.Show();
    }

	/// <returns>True when the there is any panel open</returns>
    public bool TryToClosePanels()
    {
        // The missions panel is checked first, so at most one panel closes per call, even when
        // both are open.
        if (missionsResumePanel.gameObject.activeInHierarchy)
        {
            missionsResumePanel.Hide();
            return true;
        }

        if (switchPlayerPanel.gameObject.activeInHierarchy)
        {
            switchPlayerPanel.ResetAndClose();
            return true;
        }

		return false;
    }
}
