using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// A player whose stats come from the given base values at the given level, with no perks.
    /// </summary>
    static PlayerLogic NewPlayer(float baseValue, int absLevel)
    {
        PlayerPropertiesEntry entry = new PlayerPropertiesEntry();
        entry.baseSpeed = entry.baseShoot = entry.baseShootPrecision = baseValue;
        entry.baseDefense = entry.baseDribbleSkill = entry.basePhysic = baseValue;
        PlayerDataProps data = (PlayerDataProps)RuntimeHelpers.GetUninitializedObject(typeof(PlayerDataProps));
        data.absLevel = absLevel;
        data.SetPlayerPropertiesDef(entry);

        GameObject go = new GameObject("Player");
        go.SetActive(false);
        PlayerLogic player = go.AddComponent<PlayerLogic>();
        player.SetProps(new PlayerProps(data));
        return player;
    }

    /// <summary>
    /// The start's input, each line made as the start reads it, so that between two commands a test
    /// can run frames until the state the next one needs.
    /// </summary>
    sealed class Lines : TextReader
    {
        readonly IEnumerator<string> lines;

        public Lines(IEnumerable<string> lines)
        {
            this.lines = lines.GetEnumerator();
        }

        public override string ReadLine()
        {
            return lines.MoveNext() ? lines.Current : null;
        }
    }

    static bool Playing()
    {
        return MatchManager.IsAvailable() && MatchManager.Instance.IsCurrentStatePlaying();
    }

    /// <summary>
    /// The lines of start/example.txt from the first that starts with from, up to its cup match's
    /// start (the click on MatchInfoScreen/playButton).
    /// </summary>
    static string[] ExampleToTheCupMatch(string from)
    {
        string example = StartTests.Example();
        int start = example.IndexOf(from);
        return example.Substring(start, example.IndexOf("frames 7200") - start).Split('\n');
    }

    /// <summary>
    /// Right after the cup match's kick-off, Team1 holding the ball, a tap of the start's commands
    /// goes to the user's controlled player: the ball's holder dribbles.
    /// </summary>
    [Fact]
    public void ATapRightAfterKickOffDribblesWithTheUsersControlledPlayer()
    {
        StartTests.Release(StartTests.ReturningUser());
        PlayerLogic player = null;
        IEnumerable<string> Commands()
        {
            foreach (string line in ExampleToTheCupMatch("frames 300"))
                yield return line;
            TestSupport.RunFramesUntil(() => Playing() && TeamManager.Instance.GetTeam1().HasBall());
            player = TeamManager.Instance.GetControlledPlayer();
            Assert.Same(player, Ball.Instance.GetBallPlayerOwner());
            yield return "touch 540 900";
            yield return "release";
        }
        Console.SetIn(new Lines(Commands()));

        Program.Main();

        Assert.Equal(PlayerActionType.Dribble, player.GetCurrentAction().GetActionType());
    }

    /// <summary>
    /// A cup match won by the cheat's ball on the rival's goal line and ended (cheat Q), its result
    /// screen's continue, then the next fixture's match: it starts at 0-0 on a ball of its own
    /// scene, which play moves.
    /// </summary>
    [Fact]
    public void TheNextCupMatchOfASessionStartsAtNilNilOnItsOwnBall()
    {
        StartTests.Release(StartTests.ReturningUser());
        Cheats.EnableCheats();
        IEnumerable<string> Commands()
        {
            foreach (string line in ExampleToTheCupMatch("frames 300"))
                yield return line;
            TestSupport.RunFramesUntil(Playing);
            yield return "key Alpha1";
            yield return "frames 2";
            Assert.Equal(1, Scoreboard.Instance.GetTeam1Score());
            Assert.Equal(0, Scoreboard.Instance.GetTeam2Score());
            // Full time once play has gone on after the goal.
            TestSupport.RunFramesUntil(() => !Playing());
            TestSupport.RunFramesUntil(Playing);
            yield return "key Q";
            TestSupport.RunFramesUntil(() => LordUIManager.Instance.IsActive(ResultScreen.GUIName));
            yield return "click ResultScreen/continueButton";
            TestSupport.RunFramesUntil(() => LordUIManager.Instance.IsActive("MainMenu"));
            foreach (string line in ExampleToTheCupMatch("click MainMenu/playButton"))
                yield return line;
            TestSupport.RunFramesUntil(Playing);
        }
        Console.SetIn(new Lines(Commands()));

        Program.Main();

        Assert.True(Playing());
        Assert.False(Scoreboard.Instance.IsTimeOver());
        Assert.Equal(0, Scoreboard.Instance.GetTeam1Score() + Scoreboard.Instance.GetTeam2Score());
        Ball ball = Assert.Single(UnityEngine.Object.FindObjectsOfType<Ball>());
        Assert.Same(ball, Ball.Instance);
        Assert.Equal("MatchScene", ball.gameObject.scene.name);
        Vector3 at = ball.Position;
        TestSupport.RunFramesUntil(() => ball.Position != at);
        Assert.NotEqual(at, ball.Position);
    }

    [Fact]
    public void ScoreboardCountsGoalsForTheirSideAndEndsAtFullTime()
    {
        EngineHost.Reset();
        Scoreboard scoreboard = Scoreboard.Instance;
        scoreboard.Reset();

        GameEventDispatcher.Instance.Dispatch(this, new EvnGoal(TeamSide.Team2, null));
        Assert.Equal(0, scoreboard.GetTeam1Score());
        Assert.Equal(1, scoreboard.GetTeam2Score());
        GameEventDispatcher.Instance.Dispatch(this, new EvnGoal(TeamSide.Home, null));
        GameEventDispatcher.Instance.Dispatch(this, new EvnPenaltyGoal(TeamSide.Team1, null));
        Assert.Equal(2, scoreboard.GetTeam1Score());
        Assert.Equal(1, scoreboard.GetTeam2Score());

        // The clock stands until the match plays: 90 seconds of play are full time.
        EngineHost.RunFrames(300);
        scoreboard.UnPauseTimer();
        EngineHost.RunFrames(30 * 45);
        Assert.False(scoreboard.IsTimeOver());
        scoreboard.PauseTimer();
        EngineHost.RunFrames(30 * 60);
        Assert.False(scoreboard.IsTimeOver());
        scoreboard.UnPauseTimer();
        EngineHost.RunFrames(30 * 46);
        Assert.True(scoreboard.IsTimeOver());

        scoreboard.Reset();
        Assert.False(scoreboard.IsTimeOver());
        Assert.Equal(0, scoreboard.GetTeam1Score() + scoreboard.GetTeam2Score());
    }

    [Fact]
    public void ActionSolverOutcomeFollowsThePlayersStats()
    {
        EngineHost.Reset();
        bool quiet = EngineHost.Quiet;
        EngineHost.Quiet = true;
        try
        {
            PlayerLogic strong = NewPlayer(1f, 54);
            PlayerLogic weak = NewPlayer(0f, 1);
            PlayerLogic average = NewPlayer(0.5f, 10);

            int strongSteals = 0, weakSteals = 0, evenSteals = 0, strongSaves = 0, weakSaves = 0;
            const int n = 500;
            for (int i = 0; i < n; i++)
            {
                if (MatchActionSolver.CanStealBall(strong, weak)) strongSteals++;
                if (MatchActionSolver.CanStealBall(weak, strong)) weakSteals++;
                if (MatchActionSolver.CanStealBall(average, average)) evenSteals++;
                if (MatchActionSolver.GoalKeeperCanCatchOrBounce(strong.GetProps(), weak.GetProps(), 0f, 0f)) strongSaves++;
                if (MatchActionSolver.GoalKeeperCanCatchOrBounce(weak.GetProps(), strong.GetProps(), 1f, 0f)) weakSaves++;
            }

            Assert.True(strongSteals > n * 0.9f);
            Assert.True(weakSteals < n * 0.1f);
            Assert.InRange(evenSteals, n / 10, n * 9 / 10);
            Assert.True(strongSaves > n * 0.9f);
            Assert.True(weakSaves < n * 0.1f);

            // Farther shots lose precision, up to a cap.
            Assert.Equal(0f, MatchActionSolver.GetPrecisionMalusByDistanceToGoal(5f));
            Assert.True(MatchActionSolver.GetPrecisionMalusByDistanceToGoal(25f) > 0f);
            Assert.Equal(0.4f, MatchActionSolver.GetPrecisionMalusByDistanceToGoal(100f));
        }
        finally
        {
            EngineHost.Quiet = quiet;
        }
    }

    [Fact]
    public void ABallOutOfPlayIsThrownInOrKickedFromGoalByTheOtherTeam()
    {
        StartTests.PlayIntoCupMatch("");
        NodeCanvas.StateMachines.FSM graph = MatchManager.Instance.GetComponent<NodeCanvas.StateMachines.FSMOwner>().graph;
        Assert.Equal("Playing", graph.currentStateName);

        // Team2 touched the ball last and it lies past the side line at +x: Team1 throws it in.
        Ball ball = Ball.Instance;
        ball.SetPlayerOwner(TeamManager.Instance.GetTeam2().GetPlayers()[0]);
        ball.TelePort(new Vector3(Field.Instance.GetWidth() / 2f + 1f, 0.2f, 5f));
        PlayerLogic thrower = WaitForOwnerWith<PA_ThrowIn>();
        Assert.Equal(TeamSide.Team1, thrower.GetTeamSide());
        Assert.Equal(Field.Instance.GetWidth() / 2f, thrower.Position.x, 1);
        Assert.Equal("Playing", graph.currentStateName);
        for (int i = 0; i < 300 && ball.GetBallPlayerOwner() == thrower; i++)
            EngineHost.RunFrame();
        Assert.Same(thrower, ball.GetLastPlayerOwner());

        // Over the end line at -z, wide of the posts: a goal kick for Team2, whose goal is there.
        ball.TelePort(new Vector3(10f, 0.2f, -Field.Instance.GetLength() / 2f - 1f));
        Assert.Same(TeamManager.Instance.GetTeam2().GetGoalKeeper(), WaitForOwnerWith<PA_GoalKeeperThrowBall>());
        Assert.Equal("Playing", graph.currentStateName);

        // Team2 attacks +z: a teammate 3 ahead of the keeper is in front of him, one 1 behind is not.
        PlayerLogic[] team2 = TeamManager.Instance.GetTeam2().GetPlayers();
        PlayerLogic keeper = TeamManager.Instance.GetTeam2().GetGoalKeeper();
        PlayerLogic mate = Array.Find(team2, p => p.CanReceiveNewAction());
        keeper.SetPosition(Vector3.zero);
        foreach (PlayerLogic p in team2)
            p.SetPosition(new Vector3(p.Position.x, 0f, -10f));
        mate.SetPosition(new Vector3(3f, 0f, 3f));
        Assert.Same(mate, PlayerLogicHelper.GetClosestTeamPlayerInFrontOfMe(keeper, 30f));
        mate.SetPosition(new Vector3(3f, 0f, -1f));
        Assert.Null(PlayerLogicHelper.GetClosestTeamPlayerInFrontOfMe(keeper, 30f));
    }

    /// <summary>
    /// Runs frames until a player holds the ball in an action of type T (at most 300); gives him.
    /// </summary>
    static PlayerLogic WaitForOwnerWith<T>()
    {
        for (int i = 0; i < 300 && !(Ball.Instance.GetBallPlayerOwner()?.GetCurrentAction() is T); i++)
            EngineHost.RunFrame();
        Assert.True(Ball.Instance.GetBallPlayerOwner()?.GetCurrentAction() is T, typeof(T).Name);
        return Ball.Instance.GetBallPlayerOwner();
    }
}
