/*
 * Drives the in-match HUD. On init it hides the top bar, shows the match loading screen unless a
 * static flag skips it, and subscribes to the match-scene-loaded event. When that event fires, it
 * closes the loading screen and turns on the scoreboard that fits the current mode. On the first
 * Update after each init, it pushes team info to the Scoreboard. The listener is removed when the
 * HUD is disabled.
 */
using UnityEngine;

public class HudScreen : LordUIScreen
{
    /// <summary>
    /// One-shot flag: setting it to true skips the loading screen for the next InitGameMode only,
    /// because that method always clears it.
    /// </summary>
    public static bool ignoreLoadingScreen;

    public static string GUIName = "HUD";

    public LordUITransitionButton pauseTransitionButton;

    public GameObject classicMatchScoreBoard;

    public GameObject classicPenaltyScoreBoard;

    public GameObject penaltyChallengeScoreBoard;

    private bool firstUpdate = true;

    protected override void InitCommon()
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(TopBarScreen.GUIName);
        // Re-arming this makes every init push team info again on its next frame.
        firstUpdate = true;
    }

    protected override void InitGameMode()
    {
        // The IsActive check also keeps an already open loading screen from being activated a
        // second time.
        if (!ignoreLoadingScreen && !MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(MatchLoadingScreen.GUIName))
        {
            MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(MatchLoadingScreen.GUIName, null);
        }
        ignoreLoadingScreen = false;
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnMatchSceneLoaded", OnStartMatch, "MatchManager");
        pauseTransitionButton.BeforeTransitionCallback = OnPauseButton;
    }

    protected override void InitUIFlowMode()
    {
    }

    private void OnDisable()
    {
        // Checking IsReady first keeps disabling from reaching the dispatcher's Instance when no
        // dispatcher is ready.
        if (MonoBehaviorSingleton<GameEventDispatcher>.IsReady())
        {
            MonoBehaviorSingleton<GameEventDispatcher>.Instance.RemoveListener("EvnMatchSceneLoaded", OnStartMatch, "MatchManager");
        }
    }

    protected void OnStartMatch(object sender, GameEvent e)
    {
        MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(MatchLoadingScreen.GUIName);
        // Each board's state is set explicitly, so boards belonging to other modes are switched
        // off. A mode not named in any of these checks leaves all three boards hidden.
        classicMatchScoreBoard.SetActive(StartMatchInfo.gameModeType == MatchModeType.TutorialFinalMatch || StartMatchInfo.gameModeType == MatchModeType.TutorialAction);
        classicPenaltyScoreBoard.SetActive(StartMatchInfo.gameModeType == MatchModeType.ClassicPenaltiesShootout);
        penaltyChallengeScoreBoard.SetActive(StartMatchInfo.gameModeType == MatchModeType.ShooterPenaltyChallenge || StartMatchInfo.gameModeType == MatchModeType.GoalkeeperPenaltyChallenge);
    }

    private void OnPauseButton()
    {
        MonoBehaviorSingleton<MatchManager>.Instance.SetPause(enable: true);
    }

    private void Update()
    {
        if (firstUpdate)
        {
            // This runs once per init, on the first frame after it.
            MonoBehaviorSingleton<Scoreboard>.Instance.SetTeamsInfo();
            firstUpdate = false;
        }
    }

    public void Toggle(bool value)
    {
        // Only the first panel is shown or hidden.
        lordUI.Panels[0].gameObject.SetActive(value);
    }
}
