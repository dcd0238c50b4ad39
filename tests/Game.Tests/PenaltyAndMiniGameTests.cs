using System;
using System.IO;
using UnityEngine;
using Xunit;

public partial class StartTests
{
    /// <summary>
    /// The example's way to the cups screen, then the given commands.
    /// </summary>
    static void PlayFromTheCupsScreen(string savedUser, string commands)
    {
        Release(savedUser);
        string example = Example();
        Console.SetIn(new StringReader(example.Substring(0, example.IndexOf("click eventsItemPrefab/playButton#1")) + commands));
        Program.Main();
    }

    [Fact]
    public void APenaltyGoalAndAMissCountForTheShootOutsSides()
    {
        ReturningUser();
        Singleton<ProgressManager>.Instance.UnlockTournament("cup_prison");
        UserDataManager.Instance.Save(true);
        PlayFromTheCupsScreen(PlayerPrefs.GetString(UserDataManager.USER_DATA_KEY),
            "click eventsItemPrefab/playButton#1\nframes 100\nclick FixtureScreen/playButton\nframes 100\nclick MatchInfoScreen/playButton\nframes 400\n");
        Assert.Equal(MatchModeType.ClassicPenaltiesShootout, StartMatchInfo.gameModeType);
        Assert.True(MatchManager.Instance.IsCurrentStatePenalty());
        Ball ball = Ball.Instance;
        Assert.True(ball.Position.z < 0f);

        // Team1 kicks first; a tap stops the direction meter and the shot beats a keeper far aside.
        EngineHost.PressKey(KeyCode.Mouse0);
        EngineHost.RunFrame();
        PlayerLogic keeper = TeamManager.Instance.GetTeam2().GetGoalKeeper();
        keeper.SetPosition(new Vector3(30f, 0f, keeper.Position.z));
        TestSupport.RunFramesUntil(() => Scoreboard.Instance.GetTeam1Score() > 0, 300);
        Assert.Equal(1, Scoreboard.Instance.GetTeam1Score());

        // After the replay Team2 kicks at the user's keeper; the tap is the keeper's guess, and a
        // ball that may no longer score is a miss.
        TestSupport.RunFramesUntil(() => MatchManager.Instance.IsCurrentStatePenalty() && ball.Position.z > 0f, 1500);
        Assert.True(MatchManager.Instance.IsCurrentStatePenalty() && ball.Position.z > 0f);
        EngineHost.PressKey(KeyCode.Mouse0);
        EngineHost.RunFrame();
        ball.MarkGoalAsNotified();
        TestSupport.RunFramesUntil(() => !MatchManager.Instance.IsCurrentStatePenalty(), 300);
        TestSupport.RunFramesUntil(() => MatchManager.Instance.IsCurrentStatePenalty(), 300);

        // One kick each: Team1 kicks again, 1-0.
        Assert.True(MatchManager.Instance.IsCurrentStatePenalty() && ball.Position.z < 0f);
        Assert.Equal(0, Scoreboard.Instance.GetTeam2Score());
        Assert.False(Scoreboard.Instance.IsTimeOver());
    }

    [Fact]
    public void AMiniGameRoundsHitScoresAndTheResultScreenShowsIt()
    {
        PlayFromTheCupsScreen(ReturningUser(),
            "frames 60\nclick eventsItemPrefab/playButton#2\nframes 100\nclick MiniGameScreen/playButton\nframes 300\n");
        Assert.True(MatchManager.Instance.IsCurrentStateKickToTargets());
        MiniGameScoreboard scoreboard = MiniGameScoreboard.Instance;
        Assert.Equal(0, scoreboard.GetScore());

        // The ball crosses the round's target at its centre.
        KickToTargetsManager manager = KickToTargetsManager.Instance;
        Transform target = manager.targetBig.gameObject.activeSelf ? manager.targetBig : manager.targetMedium.gameObject.activeSelf ? manager.targetMedium : manager.targetSmall;
        Ball.Instance.TelePort(target.position + new Vector3(0f, 0f, 0.5f));
        EngineHost.RunFrame();
        Ball.Instance.TelePort(target.position - new Vector3(0f, 0f, 0.5f));
        EngineHost.RunFrame();
        int score = scoreboard.GetScore();
        Assert.InRange(score, StartMatchInfo.miniGameSelected.minScorePerHit, StartMatchInfo.miniGameSelected.maxScorePerHit);

        // A round scores once.
        Ball.Instance.TelePort(target.position + new Vector3(0f, 0f, 0.5f));
        EngineHost.RunFrame();
        Ball.Instance.TelePort(target.position - new Vector3(0f, 0f, 0.5f));
        EngineHost.RunFrame();
        Assert.Equal(score, scoreboard.GetScore());

        // At time over the result screen shows the score and records it as the high score.
        TestSupport.RunFramesUntil(() => LordUIManager.Instance.IsActive(MiniGameResultScreen.GUIName), 30 * 70);
        MiniGameResultScreen result = LordUIManager.Instance.GetActiveGUI(MiniGameResultScreen.GUIName).GetComponent<MiniGameResultScreen>();
        Assert.Equal(score.ToString(), result.scoreAmount.text);
        Assert.Equal(score, UserDataManager.Instance.UserData.kickToTargetsHighScore[(int)StartMatchInfo.miniGameSelected.difficulty]);

        // The new user's full XP boost adds its 50% (gameConstants.json) to the play's XP.
        int xp = StartMatchInfo.miniGameResult.xpAmount;
        Assert.Equal((xp + xp / 2).ToString(), result.xpAmount.text);

        // Shown again for the next play, the screen pays that play's skullies as well.
        TestSupport.RunFramesUntil(result.CanBeClosed, 30 * 30);
        UserData user = UserDataManager.Instance.UserData;
        int skullies = user.softCurrency;
        LordUIManager.Instance.DeactivateGUI(MiniGameResultScreen.GUIName);
        StartMatchInfo.miniGameResult.skulliesAmount = 10;
        LordUIManager.Instance.ActivateGUI(MiniGameResultScreen.GUIName);
        TestSupport.RunFramesUntil(() => user.softCurrency != skullies, 60);
        Assert.Equal(skullies + 10, user.softCurrency);
    }
}
