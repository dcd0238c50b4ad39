/*
 * Runs the team-customization tutorial as a dialog chain. When tutorialCustomizeTeam1 ends, the
 * top bar's emblem area is highlighted and the tutorial waits for a UI action. When
 * tutorialCustomizeTeam2 ends, the editor screen is looked up and HighlightedArea components are
 * attached to four of its areas. OnNewDialogText then moves the highlight from area to area as
 * texts 4 to 7 appear. After dialog 8 the buttons and blocker are turned off and the name field is
 * selected. The next UI action restores the blocker and starts dialog 9, whose end transitions
 * back and starts the cup tutorial.
 */
using UnityEngine;

public class TutorialEditTeam : ITutorialStep
{
    public enum Step
    {
        NONE,
        WAITING_KIT_EDITOR,
        WAITING_NAME_CHANGE,
    }

    /// <summary>
    /// OnUIAction reads this to tell the name-change action apart from every other UI action.
    /// </summary>
    private Step currentStep = Step.NONE;
    public Step CurrentStep
    {
        get
        {
            return currentStep;
        }
    }

    /// <summary>
    /// Null until tutorialCustomizeTeam2 ends, and the four area fields below are set at the same
    /// moment. OnNewDialogText and the dialog 7 and 8 branches use them without checks, so that
    /// dialog must end first.
    /// </summary>
    private EditorScreen editorsMenu;
    private HighlightedObject editKitButton;
    private HighlightedArea teamNameArea;
    private HighlightedArea editEmblemArea;
    private HighlightedArea editBallArea;
    private HighlightedArea editKitArea;

    public void Prepare()
    {

    }

    public void Destroy()
    {

    }

    public void Update()
    {

    }

    public void Start()
    {
        MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialCustomizeTeam1", 0f, false);
    }

    public void ResetTutorial()
    {
        
    }

    public void OnGoal()
    {

    }

    public void OnBallChangeOwner()
    {

    }

    public void OnSpecialActionStart()
    {

    }

    public void OnSpecialActionEnd()
    {

    }

    public void OnDialogEnd(string dialogId)
    {
        if (string.Compare(dialogId, "tutorialCustomizeTeam1") == 0)
        {
            currentStep = Step.WAITING_KIT_EDITOR;
            MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialCustomizeTeam2");            

            TopBarScreen topBarScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(TopBarScreen.GUIName).GetComponent<TopBarScreen>();
            // The highlight goes on the top bar's emblem area. It is restored, and the arrow
            // hidden, when dialog 2 ends.
            editKitButton = topBarScreen.emblemArea.AddComponent<HighlightedObject>();
            editKitButton.Highlight();
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(editKitButton.transform.position, new Vector3(50f, -130f, 0f), 90f);
        }
        else if (string.Compare(dialogId, "tutorialCustomizeTeam2") == 0)
        {
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
            editKitButton.Restore();
            // The editor screen is looked up only now, so it must be the active GUI by the time
            // dialog 2 ends.
            editorsMenu = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(EditorScreen.GUIName).GetComponent<EditorScreen>();
            teamNameArea = editorsMenu.teamNameArea.AddComponent<HighlightedArea>();
            editEmblemArea = editorsMenu.editEmblemArea.AddComponent<HighlightedArea>();
            editBallArea = editorsMenu.editBallArea.AddComponent<HighlightedArea>();
            editKitArea = editorsMenu.editKitArea.AddComponent<HighlightedArea>();

            // Resetting to NONE makes any later UI action, until the name step, simply end the
            // open dialog.
            currentStep = Step.NONE;
            MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialCustomizeTeam3", 0f, false);
        }
        else if (string.Compare(dialogId, "tutorialCustomizeTeam7") == 0)
        {
            // editKitArea was highlighted when text 7 appeared. It is restored only once that
            // dialog has fully ended.
            editKitArea.Restore();
            MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialCustomizeTeam8", 0f, false);
        }
        else if (string.Compare(dialogId, "tutorialCustomizeTeam8") == 0)
        {
            currentStep = Step.WAITING_NAME_CHANGE;
            // Buttons and blocker are switched off so that only the selected name field can be
            // used. OnUIAction turns the blocker back on.
            editorsMenu.ToggleAllButtons(false);
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ToggleBlocker(false);
            editorsMenu.SelectInputField();
        }
        else if (string.Compare(dialogId, "tutorialCustomizeTeam9") == 0)
        {
            // The next tutorial starts only in the callback, after the back transition finishes.
            // The callback ignores its bool result.
            MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back", OnTransitionBackEnd);
        }
    }

    private void OnTransitionBackEnd(bool res)
    {
        MonoBehaviorSingleton<TutorialManager>.Instance.PrepareTutorial(TutorialType.UI_PLAY_CUP);
        MonoBehaviorSingleton<TutorialManager>.Instance.StartTutorial();
    }

    public void OnNewDialogText(string dialogId)
    {
        // Each text restores the area the previous one highlighted. If texts arrive in order 4, 5,
        // 6, 7, at most one area is lit at a time.
        if (string.Compare(dialogId, "tutorialCustomizeTeam4") == 0)
        {
            teamNameArea.Highlight();
        }
        else if (string.Compare(dialogId, "tutorialCustomizeTeam5") == 0)
        {
            teamNameArea.Restore();
            editEmblemArea.Highlight();
        }
        else if (string.Compare(dialogId, "tutorialCustomizeTeam6") == 0)
        {
            editEmblemArea.Restore();
            editBallArea.Highlight();
        }
        else if (string.Compare(dialogId, "tutorialCustomizeTeam7") == 0)
        {
            editBallArea.Restore();
            editKitArea.Highlight();
        }
    }

    public void OnOutOfBounds()
    {

    }

    public void ShootToGoal()
    {

    }

    public void OnTimeOut()
    {

    }

    public bool AllowMove()
    {
        return false;
    }

    public bool AllowPass()
    {
        return false;
    }

    public bool AllowShoot()
    {
        return false;
    }

    public void OnUIAction()
    {
        // In the name step the UI action is taken as the name change, so the step resets and
        // dialog 9 starts instead of the dialog being ended.
        if (currentStep == Step.WAITING_NAME_CHANGE)
        {
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ToggleBlocker(true);
            currentStep = Step.NONE;
            MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialCustomizeTeam9", 0f, false);
        }
        else
        {
            MonoBehaviorSingleton<DialogManager>.Instance.EndDialog();
        }
    }
}
