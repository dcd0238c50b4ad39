using System;
using System.IO;
using UnityEngine;
using Xunit;

public partial class StartTests
{
    [Fact]
    public void ReturningUserReachesTheMainMenuFromStarterScene()
    {
        Launch(ReturningUser(), () => LordUIManager.Instance.IsActive("MainMenu"));
        Assert.False(UserDataManager.Instance.isANewUser);
        Assert.True(LordUIManager.Instance.IsActive("MainMenu"));
    }

    [Fact]
    public void ExampleCommandsPlayACupMatchToFullTime()
    {
        string savedUser = ReturningUser();
        Release(savedUser);
        Console.SetIn(new StringReader(Example()));

        Program.Main();

        Assert.Equal(MatchModeType.Classic7vs7, StartMatchInfo.gameModeType);
        Assert.True(Scoreboard.Instance.IsTimeOver());
        Assert.Equal("90:00", Scoreboard.Instance.timeText.text);
        // The result is recorded: a win stays in the cup with its result, a draw or a loss leaves it.
        bool won = Scoreboard.Instance.GetTeam1Score() > Scoreboard.Instance.GetTeam2Score();
        Assert.Equal(!won, Singleton<ProgressManager>.Instance.eliminatedFromCup);
        if (won)
            Assert.Single(Singleton<ProgressManager>.Instance.GetTournamentProgress("cup_backyard").matchResults);
        // After full time nothing moves on the pitch.
        Vector3 ball = Ball.Instance.Position;
        EngineHost.RunFrames(300);
        Assert.Equal(ball, Ball.Instance.Position);
        Assert.False(MatchManager.Instance.IsCurrentStatePlaying());
    }

    [Fact]
    public void AGoalCountsOnceAndPlayKicksOffAgainAfterItsReplay()
    {
        PlayIntoCupMatch("");
        Assert.True(MatchManager.Instance.IsCurrentStatePlaying());

        // The ball, loose, crosses Team1's goal line (+z): a goal for Team2.
        Ball ball = Ball.Instance;
        ball.SetPlayerOwner(null);
        ball.transform.position = Field.Instance.GetGoalPos(TeamSide.Team1) + new Vector3(0f, 0.2f, 0.5f);
        EngineHost.RunFrames(30);
        Assert.Equal(0, Scoreboard.Instance.GetTeam1Score());
        Assert.Equal(1, Scoreboard.Instance.GetTeam2Score());
        Assert.False(MatchManager.Instance.IsCurrentStatePlaying());

        // After the replay Team1 kicks off from the centre spot.
        for (int i = 0; i < 1500 && !MatchManager.Instance.IsCurrentStatePlaying(); i++)
            EngineHost.RunFrame();
        Assert.True(MatchManager.Instance.IsCurrentStatePlaying());
        Assert.True(Mathf.Abs(ball.Position.z) < 3f);
        Assert.Equal(1, Scoreboard.Instance.GetTeam2Score());
    }

    [Fact]
    public void ASwipeUpFromOwnHalfPassesTheBall()
    {
        PlayIntoCupMatch("");
        Assert.True(MatchManager.Instance.IsCurrentStatePlaying());

        // The controlled player holds the ball in his own half, no opponent on the pitch, and a quick
        // swipe up the screen, over the pitch. The game times a swipe by the clock: one that took the
        // machine 250 ms or more was a slow drag, and is made again.
        foreach (PlayerLogic opponent in TeamManager.Instance.GetTeam2().GetPlayers())
            opponent.gameObject.SetActive(false);
        PlayerLogic passer = TeamManager.Instance.GetControlledPlayer();
        System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
        for (int i = 0; i < 20 && (i == 0 || clock.ElapsedMilliseconds >= 250); i++)
        {
            passer.StopMove();
            passer.SetPosition(new Vector3(0f, 0f, 10f));
            Ball.Instance.SetPlayerOwner(passer);
            EngineHost.RunFrame();
            clock.Restart();
            EngineHost.Touch(new Vector2(540f, 600f));
            EngineHost.RunFrame();
            EngineHost.MoveTouch(new Vector2(540f, 1000f));
            EngineHost.RunFrame();
            EngineHost.ReleaseTouch();
            EngineHost.RunFrame();
            clock.Stop();
        }

        PlayerActionType action = passer.GetCurrentAction().GetActionType();
        Assert.True(action == PlayerActionType.PassBall || action == PlayerActionType.PassBallGlobe, action.ToString());
        for (int i = 0; i < 60 && Ball.Instance.GetBallPlayerOwner() == passer; i++)
            EngineHost.RunFrame();
        Assert.NotSame(passer, Ball.Instance.GetBallPlayerOwner());
        Assert.Same(passer, Ball.Instance.GetLastPlayerOwner());
    }

    [Fact]
    public void FullTimeOfAWonCupMatchShowsItsRewardsOnTheResultScreen()
    {
        PlayIntoCupMatch("");
        int skullies = UserDataManager.Instance.UserData.softCurrency;

        Scoreboard.Instance.SetScore(2, 0);
        MatchManager.Instance.SetTimeOver();
        for (int i = 0; i < 300 && !LordUIManager.Instance.IsActive(ResultScreen.GUIName); i++)
            EngineHost.RunFrame();

        // The won match's rewards are given and listed under the final score.
        MatchReward reward = Singleton<MatchRewardsManager>.Instance.lastMatchReward;
        Assert.InRange(reward.softCashAmount, 20, 50);
        Assert.Equal(skullies + reward.softCashAmount, UserDataManager.Instance.UserData.softCurrency);
        ResultScreen screen = LordUIManager.Instance.GetActiveGUI(ResultScreen.GUIName).GetComponent<ResultScreen>();
        Assert.Equal("2", screen.team1Score.text);
        Assert.Equal("0", screen.team2Score.text);
        Assert.Contains(screen.rewardsPanel.rewardsParent.GetComponentsInChildren<RewardElement>(), e => e.infoText.text == reward.softCashAmount.ToString());

        // Continue leaves the match for the main menu.
        screen.transform.Find("continueButton").GetComponent<LordUIButton>().onClick.Invoke();
        for (int i = 0; i < 300 && !LordUIManager.Instance.IsActive("MainMenu"); i++)
            EngineHost.RunFrame();
        Assert.True(LordUIManager.Instance.IsActive("MainMenu"));
        Assert.False(MatchManager.IsAvailable());
    }

    [Fact]
    public void WithCheatsOnTheMainMenuKeysAddCurrencyAndOpenAPack()
    {
        string savedUser = ReturningUser();
        Launch(savedUser, () => LordUIManager.Instance.IsActive("MainMenu"));
        Cheats.EnableCheats();
        int gems = UserDataManager.Instance.UserData.hardCurrency;

        EngineHost.PressKey(KeyCode.X);
        EngineHost.RunFrame();
        EngineHost.PressKey(KeyCode.Alpha1);
        EngineHost.RunFrames(2);

        Assert.True(UserDataManager.Instance.UserData.hardCurrency > gems);
        Assert.NotNull(BoosterPackManager.Instance.LastOpenedPackContent);
        // The opened pack's cards are laid out on the screen's summary.
        BoosterPackScreen screen = LordUIManager.Instance.GetActiveGUI(BoosterPackScreen.GUIName).GetComponent<BoosterPackScreen>();
        Assert.NotEqual("0_Cards", screen.summaryReferecePointsParent.GetComponent<LordUILayout>()?.CurrentLayout ?? "0_Cards");
    }

    /// <summary>
    /// A first launch in a new data folder makes and saves the new user with its roster; once both
    /// tutorials are done, the next launch is a returning user's. Gives the saved user.
    /// </summary>
    internal static string ReturningUser()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N")));
        Launch(null, () => Singleton<GameLoader>.Instance.Finished);
        Assert.True(UserDataManager.Instance.isANewUser);
        UserDataManager.Instance.UserData.gameplayTutorialDone = true;
        UserDataManager.Instance.UserData.uiTutorialDone = true;
        UserDataManager.Instance.Save(true);
        return PlayerPrefs.GetString(UserDataManager.USER_DATA_KEY);
    }

    /// <summary>
    /// Starts the game from StarterScene, with the saved user if any (Reset empties PlayerPrefs), and
    /// runs frames until done (at most 600).
    /// </summary>
    internal static void Launch(string savedUser, Func<bool> done)
    {
        Release(savedUser);
        Scenes.Register();
        EngineHost.LoadScene("StarterScene");
        for (int i = 0; i < 600 && !done(); i++)
            EngineHost.RunFrame();
    }

    internal static string Example(string name = "example.txt")
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start", name)))
            dir = Path.GetDirectoryName(dir);
        return File.ReadAllText(Path.Combine(dir, "start", name));
    }

    /// <summary>
    /// A returning user's launch runs start/example.txt into its cup match, 150 frames of play, then
    /// the given commands.
    /// </summary>
    internal static void PlayIntoCupMatch(string then)
    {
        Release(ReturningUser());
        string example = Example();
        Console.SetIn(new StringReader(example.Substring(0, example.IndexOf("frames 7200")) + "frames 150\n" + then));
        Program.Main();
    }

    /// <summary>
    /// Ends the last run (Reset empties PlayerPrefs) and keeps only the saved user, if any.
    /// </summary>
    internal static void Release(string savedUser)
    {
        EngineHost.Reset();
        if (savedUser != null)
            PlayerPrefs.SetString(UserDataManager.USER_DATA_KEY, savedUser);
        Singleton<GameLoader>.Release();
        Singleton<UserDataManager>.Release();
        Singleton<LocalStorage>.Release();
        Singleton<ProgressManager>.Release();
        Singleton<RewardsDataManager>.Release();
    }
}
