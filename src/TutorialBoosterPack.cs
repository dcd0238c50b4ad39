/*
 * Drives the booster-pack tutorial as a chain of dialogs. Start clears the booster slots and cash,
 * then opens the first dialog. Each OnDialogEnd call checks which dialog id just ended and
 * responds by opening the next dialog, highlighting or restoring the first booster slot, or
 * showing or hiding the pointer arrow. Prepare must run before Start and before any dialog ends,
 * because it finds the main menu and attaches the HighlightedObject that later branches use. When
 * the last dialog ends, the step hands off to the team-management tutorial.
 */
using UnityEngine;

public class TutorialBoosterPack : ITutorialStep
{
    public enum Step
    {
        NONE,
        WAITING_PACK_DETAILS,
        WAITING_OPENING,
    }

    private MainMenuScreen mainMenuScreen;
    /// <summary>
    /// Attached in Prepare. It is highlighted when dialog 1 ends and restored when dialog 8 ends,
    /// and the arrow is anchored to its position.
    /// </summary>
    private HighlightedObject packSlot;

    private Step currentStep = Step.NONE;
    public Step CurrentStep
    {
        get
        {
            return currentStep;
        }
    }

    public void Prepare()
    {
        mainMenuScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(MainMenuScreen.GUIName).GetComponent<MainMenuScreen>();
        // Slot index 0 is the only slot this tutorial points at.
        packSlot = mainMenuScreen.GetBoosterSlot(0).AddComponent<HighlightedObject>();
    }

    public void Destroy()
    {

    }

    public void Update()
    {

    }

    public void Start()
    {
        // The reset changes user data only. RefreshSlots comes right after so the menu shows the
        // emptied slots before the first dialog appears.
        Singleton<UserDataManager>.Instance.UserData.ResetAllBoosterPackSlots();
        mainMenuScreen.RefreshSlots();
        Singleton<UserDataManager>.Instance.ResetCash();

        MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialBoosterPack1", 0f, false);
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
        // Dialog ids without a branch here, such as tutorialBoosterPack2, 5 or 6, have no effect
        // when they end.
        if (string.Compare(dialogId, "tutorialBoosterPack1") == 0)
        {
            MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialBoosterPack2", 0f, false);
            packSlot.Highlight();
        }
        else if (string.Compare(dialogId, "tutorialBoosterPack3") == 0)
        {
            // The step is set before the UI-action dialog opens, so CurrentStep already reads
            // WAITING_PACK_DETAILS while the player is asked to act.
            currentStep = Step.WAITING_PACK_DETAILS;
            MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialBoosterPack4");
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(packSlot.transform.position, new Vector3(0f, -130f, 0f), 90f);
        }
        else if (string.Compare(dialogId, "tutorialBoosterPack4") == 0)
        {
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
            MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialBoosterPack5", 0f, false);
        }
        else if (string.Compare(dialogId, "tutorialBoosterPack7") == 0)
        {
            // Same arrow placement as the pack-details step, but CurrentStep now reports
            // WAITING_OPENING.
            currentStep = Step.WAITING_OPENING;
            MonoBehaviorSingleton<DialogManager>.Instance.StartUIActionDialog("tutorialBoosterPack8");
            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.ShowArrow(packSlot.transform.position, new Vector3(0f, -130f, 0f), 90f);
        }
        else if (string.Compare(dialogId, "tutorialBoosterPack8") == 0)
        {
            // Completion is written and saved before the closing dialogs, so it is stored as soon
            // as the pack-opening action is done.
            Singleton<UserDataManager>.Instance.UserData.uiTutorialDone = true;
            Singleton<UserDataManager>.Instance.Save(false);

            // The pack screen runs its close twice (continue and hide); the step ends here so the
            // second run doesn't end the next dialog too.
            currentStep = Step.NONE;

            MonoBehaviorSingleton<TutorialBlockerScreen>.Instance.HideArrow();
            packSlot.Restore();
            MonoBehaviorSingleton<DialogManager>.Instance.StartDialog("tutorialBoosterPack9", 0f, false);
        }
        else if (string.Compare(dialogId, "tutorialBoosterPack9") == 0)
        {
            // Preparing and then starting the next tutorial is the last step of this chain.
            MonoBehaviorSingleton<TutorialManager>.Instance.PrepareTutorial(TutorialType.UI_TEAM_MANAGEMENT);
            MonoBehaviorSingleton<TutorialManager>.Instance.StartTutorial();
        }
    }

    public void OnNewDialogText(string dialogId)
    {
        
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
        // Move, pass and shoot are all refused while this step is active.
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
        // Any UI action ends the open dialog, whatever CurrentStep says.
        MonoBehaviorSingleton<DialogManager>.Instance.EndDialog();
    }
}
