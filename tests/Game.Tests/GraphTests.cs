/*
 * Runs the kickBallsFSM graph on an FSMOwner for the shooter penalty mode and checks the current
 * state by name as frames pass. The graph moves from its fade into Kick Balls, stays there, and
 * reaches Time Over only once the scoreboard reports that time is over.
 */
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

public class GraphTests
{
    [Fact]
    public void MatchGraphRunsAStateToItsEndThenTheTimeOverConditionGatesTheNext()
    {
        EngineHost.Reset();
        // The mini-game scoreboard that the pre-kick-off state hides, as the match scene holds it.
        MiniGameScoreboard miniScoreboard = new GameObject("MiniGameScoreboard").AddComponent<MiniGameScoreboard>();
        // The two objects that the pre-kick-off state hides are given to the scoreboard before the
        // graph starts.
        miniScoreboard.scoreboardContainer = new GameObject("scoreboardContainer");
        miniScoreboard.howToPlayButton = new GameObject("howToPlayButton");
        // Set before the graph starts.
        StartMatchInfo.gameModeType = MatchModeType.ShooterPenaltyChallenge;
        FSMOwner owner = new GameObject("MatchManager").AddComponent<FSMOwner>();
        FSM graph = ScriptableObject.CreateInstance<FSM>();
        graph.name = "kickBallsFSM";
        owner.graph = graph;
        owner.StartBehaviour();

        // The fade takes half of the graph's targetTime of one second.
        EngineHost.RunFrames(12);
        Assert.Equal("Fade In", owner.graph.currentStateName);
        EngineHost.RunFrames(6);
        // After 18 frames the fade is over.
        Assert.Equal("Kick Balls", owner.graph.currentStateName);
        EngineHost.RunFrames(30);
        // Thirty more frames leave the graph in Kick Balls: the state does not end without time
        // over.
        Assert.Equal("Kick Balls", owner.graph.currentStateName);

        MonoBehaviorSingleton<Scoreboard>.Instance.SetTimeOver();
        EngineHost.RunFrame();
        // A single frame after SetTimeOver is enough for the condition to switch states.
        Assert.Equal("Time Over", owner.graph.currentStateName);
    }
}
