using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void BoosterPackTutorialWalksItsStepsInOrderAndMarksItselfDone()
    {
        TestSupport.FreshStart();
        DialogManager dialogs = DialogManager.Instance;
        GameEventDispatcher.Instance.Dispatch(null, new EvnMasterListReadFinished());
        UserDataManager.Instance.InitUser(null);
        Assert.False(UserDataManager.Instance.UserData.uiTutorialDone);

        LordUIManager.Instance.ActivateGUI(MainMenuScreen.GUIName);
        EngineHost.RunFrame();

        TutorialManager tutorials = TutorialManager.Instance;
        tutorials.InitUITutorials();
        tutorials.PrepareTutorial(TutorialType.UI_BOOSTER_PACK);
        tutorials.StartTutorial();
        TutorialBoosterPack tutorial = (TutorialBoosterPack)tutorials.GetCurrentStep();
        Assert.True(tutorials.IsActive());
        Assert.Equal(TutorialBoosterPack.Step.NONE, tutorial.CurrentStep);

        // Dialogs 1, then 2 and 3 in one run: the pack details are awaited.
        dialogs.ShowNextText();
        EngineHost.RunFrame();
        dialogs.ShowNextText();
        dialogs.ShowNextText();
        EngineHost.RunFrame();
        Assert.Equal(TutorialBoosterPack.Step.WAITING_PACK_DETAILS, tutorial.CurrentStep);
        dialogs.ShowNextText();
        Assert.Equal(TutorialBoosterPack.Step.WAITING_PACK_DETAILS, tutorial.CurrentStep);

        // Closing the details (the screen's UI action), then dialogs 5 to 7: the opening is awaited.
        tutorials.OnUIAction();
        dialogs.ShowNextText();
        dialogs.ShowNextText();
        dialogs.ShowNextText();
        EngineHost.RunFrame();
        Assert.Equal(TutorialBoosterPack.Step.WAITING_OPENING, tutorial.CurrentStep);
        Assert.False(UserDataManager.Instance.UserData.uiTutorialDone);

        // Opening the pack ends the tutorial's part and marks it done in the saved user data.
        tutorials.OnUIAction();
        EngineHost.RunFrame();
        Assert.True(UserDataManager.Instance.UserData.uiTutorialDone);

        Singleton<UserDataManager>.Release();
        UserDataManager.Instance.InitUser(null);
        Assert.True(UserDataManager.Instance.UserData.uiTutorialDone);
    }

    /// <summary>
    /// A first launch plays the tutorial match: the passes lesson counts the ball's new owners, the
    /// shoot lesson waits for the marked area and a goal, and the last dialog leads to the tutorial
    /// final match, whose full time marks the gameplay tutorial done.
    /// </summary>
    [Fact]
    public void GameplayTutorialWalksPassesAndShootIntoTheFinalMatch()
    {
        System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tutorial-test-" + System.Guid.NewGuid().ToString("N")));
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
