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
}
