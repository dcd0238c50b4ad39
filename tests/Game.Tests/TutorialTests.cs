using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void BoosterPackTutorialIsWalkedThroughTheStartCommandsAndMarksItselfDone()
    {
        string savedUser = StartTests.ReturningUser().Replace("\"uiTutorialDone\":true", "\"uiTutorialDone\":false");
        StartTests.Release(savedUser);
        // Dialog 2 gives the pack (its prize screen), the pack is unlocked from its details, then
        // opened from its slot, its cards shown and the pack screen closed, and dialog 9 read.
        string skip = "click DialogPopupSimple/SkipTextButton\nframes 60\n";
        Console.SetIn(new StringReader("frames 300\n" + skip + skip + "click PrizeScreen/closeButton\nframes 30\n" + skip + skip
            + "click boosterPackSlotPrefab/openButton#0\nframes 30\nclick BoosterPackDetailsScreen/startUnlockButton\nframes 30\n"
            + skip + skip + skip + "click boosterPackSlotPrefab/openButton#0\nframes 30\nclick BoosterPackScreen/skipButton\nframes 30\n"
            + "click BoosterPackScreen/continueButton\nframes 60\n" + skip));

        Program.Main();

        Assert.True(UserDataManager.Instance.UserData.uiTutorialDone);
        Assert.Empty(UserDataManager.Instance.UserData.boosterPackSlots);
        Assert.Equal(TutorialType.UI_TEAM_MANAGEMENT, TutorialManager.Instance.GetTutorialType());
        Assert.False(LordUIManager.Instance.IsActive("EventsScreen"));
    }

    /// <summary>
    /// A first launch plays the tutorial match: the passes lesson counts the ball's new owners, the
    /// shoot lesson waits for the marked area and a goal, and the last dialog leads to the tutorial
    /// final match, whose full time marks the gameplay tutorial done.
    /// </summary>
    [Fact]
    public void GameplayTutorialWalksPassesAndShootIntoTheFinalMatch()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "tutorial-test-" + Guid.NewGuid().ToString("N")));
        StartTests.Launch(null, () => TutorialManager.IsAvailable() && TutorialManager.Instance.GetState() == TutorialManagerStates.ON_DIALOG);
        TutorialManager tutorials = TutorialManager.Instance;
        Assert.Equal(TutorialType.PASS, tutorials.GetTutorialType());
        Assert.Same(Ball.Instance, GameObject.Find("Ball1").GetComponent<Ball>());
        Team team1 = TeamManager.Instance.GetTeam1();
        PlayerLogic first = team1.GetPlayerByIdx(0), second = team1.GetPlayerByIdx(1);
        Assert.Same(first, Ball.Instance.GetBallPlayerOwner());

        // Three passes, each a new owner of the ball; the first and the third are followed by a dialog.
        DialogManager.Instance.EndDialog();
        Ball.Instance.SetPlayerOwner(second);
        EngineHost.RunFrames(30);
        Assert.Equal(TutorialManagerStates.ON_DIALOG, tutorials.GetState());
        DialogManager.Instance.EndDialog();
        Ball.Instance.SetPlayerOwner(first);
        Ball.Instance.SetPlayerOwner(second);
        EngineHost.RunFrames(30);
        DialogManager.Instance.EndDialog();
        EngineHost.RunFrames(2);
        Assert.Equal(TutorialType.SHOOT, tutorials.GetTutorialType());
        Assert.Equal("Shoot", MatchManager.Instance.GetComponent<NodeCanvas.StateMachines.FSMOwner>().graph.currentStateName);

        // The player walks into the marked area, then a ball over the rival's goal line is a goal.
        DialogManager.Instance.EndDialog();
        first.SetPosition(GameObject.FindObjectOfType<TutorialMovementArea>().GetComponent<BoxCollider>().center);
        EngineHost.RunFrames(30);
        DialogManager.Instance.EndDialog();
        Assert.False(tutorials.AllowMove());
        Assert.True(tutorials.AllowShoot());
        Ball.Instance.SetPlayerOwner(null);
        Ball.Instance.transform.position = Field.Instance.GetGoalPos(TeamSide.Team2) + new Vector3(0f, 0.2f, -0.5f);
        EngineHost.RunFrames(60);
        DialogManager.Instance.EndDialog();
        for (int i = 0; i < 300 && !(MatchManager.IsAvailable() && StartMatchInfo.gameModeType == MatchModeType.TutorialFinalMatch && MatchManager.Instance.IsCurrentStatePlaying()); i++)
            EngineHost.RunFrame();
        Assert.Equal(MatchModeType.TutorialFinalMatch, StartMatchInfo.gameModeType);
        Assert.False(tutorials.IsActive());

        MatchManager.Instance.SetTimeOver();
        Assert.True(UserDataManager.Instance.UserData.gameplayTutorialDone);
    }
}
