using System.Collections.Generic;

/// <summary>
/// Runs the current tutorial step: the match tutorials that have a step (InitTutorial: passes,
/// then shoots) run in order, NextTutorial moving to the next; the menu tutorials
/// (InitUITutorials) are prepared by type. Dialog ends and texts and ball owner changes are forwarded to the running step.
/// </summary>
public class TutorialManager : MonoBehaviorSingleton<TutorialManager>
{
    readonly Dictionary<TutorialType, ITutorialStep> steps = new Dictionary<TutorialType, ITutorialStep>();
    TutorialType currentType = TutorialType.NONE;
    TutorialManagerStates state = TutorialManagerStates.STOPPED;
    bool listening;

    public ITutorialStep GetCurrentStep()
    {
        ITutorialStep step;
        steps.TryGetValue(currentType, out step);
        return step;
    }

    public TutorialType GetTutorialType()
    {
        return currentType;
    }

    public TutorialManagerStates GetState()
    {
        return state;
    }

    public void SetState(TutorialManagerStates newState)
    {
        state = newState;
    }

    public bool IsActive()
    {
        return currentType != TutorialType.NONE && state != TutorialManagerStates.STOPPED;
    }

    /// <summary>
    /// Sets up the match tutorials, starting with the passes one.
    /// </summary>
    public void InitTutorial()
    {
        steps.Clear();
        steps[TutorialType.PASS] = new TutorialPasses();
        steps[TutorialType.SHOOT] = new TutorialShoots();
        Listen();
        PrepareTutorial(TutorialType.PASS);
    }

    public void InitUITutorials()
    {
        steps.Clear();
        steps[TutorialType.UI_BOOSTER_PACK] = new TutorialBoosterPack();
        steps[TutorialType.UI_TEAM_MANAGEMENT] = new TutorialTeamManagement();
        steps[TutorialType.UI_EDIT_TEAM] = new TutorialEditTeam();
        steps[TutorialType.UI_PLAY_CUP] = new TutorialPlayCup();
        Listen();
    }

    public void PrepareTutorial(TutorialType type)
    {
        ITutorialStep previous = GetCurrentStep();
        if (previous != null && currentType != type)
            previous.Destroy();
        currentType = type;
        state = TutorialManagerStates.PREPARING_PLAYERS;
        ITutorialStep step = GetCurrentStep();
        if (step != null)
            step.Prepare();
    }

    public void StartTutorial()
    {
        ITutorialStep step = GetCurrentStep();
        if (step == null)
            return;
        state = currentType >= TutorialType.UI_BOOSTER_PACK ? TutorialManagerStates.RUNNING_ON_UI : TutorialManagerStates.RUNNING_ON_MATCH;
        step.Start();
    }

    /// <summary>
    /// Moves to the next match tutorial that is set up, or ends the tutorials when none is left.
    /// </summary>
    public void NextTutorial()
    {
        for (TutorialType t = currentType + 1; t < TutorialType.UI_BOOSTER_PACK; t++)
        {
            if (steps.ContainsKey(t))
            {
                PrepareTutorial(t);
                StartTutorial();
                return;
            }
        }
        UninitTutorial();
    }

    public void SkipStep()
    {
        NextTutorial();
    }

    /// <summary>
    /// Leaves the training tutorials for the tutorial match.
    /// </summary>
    public void SkipToMatch()
    {
        ITutorialStep step = GetCurrentStep();
        if (step != null)
            step.Destroy();
        currentType = TutorialType.GOTO_MATCH;
        state = TutorialManagerStates.RUNNING_ON_MATCH;
    }

    public void UninitTutorial()
    {
        ITutorialStep step = GetCurrentStep();
        if (step != null)
            step.Destroy();
        steps.Clear();
        currentType = TutorialType.NONE;
        state = TutorialManagerStates.STOPPED;
        StopListening();
    }

    public void UninitUITutorial()
    {
        UninitTutorial();
    }

    public void StartDialog(string dialogId, float delay = 0)
    {
        state = TutorialManagerStates.ON_DIALOG;
        MonoBehaviorSingleton<DialogManager>.Instance.StartDialog(dialogId, delay, false);
    }

    public void OnUIAction()
    {
        ITutorialStep step = GetCurrentStep();
        if (step != null)
            step.OnUIAction();
    }

    public bool AllowMove()
    {
        ITutorialStep step = GetCurrentStep();
        return step == null || step.AllowMove();
    }

    public bool AllowPass()
    {
        ITutorialStep step = GetCurrentStep();
        return step == null || step.AllowPass();
    }

    public bool AllowShoot()
    {
        ITutorialStep step = GetCurrentStep();
        return step == null || step.AllowShoot();
    }

    void Update()
    {
        ITutorialStep step = GetCurrentStep();
        if (step != null && state != TutorialManagerStates.STOPPED)
            step.Update();
    }

    void Listen()
    {
        if (listening)
            return;
        listening = true;
        GameEventDispatcher dispatcher = MonoBehaviorSingleton<GameEventDispatcher>.Instance;
        dispatcher.AddListener(EvnDialogEnded.NAME, OnDialogEnded, "TutorialManager");
        dispatcher.AddListener(EvnNewDialogText.NAME, OnNewDialogText, "TutorialManager");
        dispatcher.AddListener(EvnBallChangeOwner.NAME, OnBallChangeOwner, "TutorialManager");
    }

    void StopListening()
    {
        if (!listening || !MonoBehaviorSingleton<GameEventDispatcher>.IsReady())
            return;
        listening = false;
        GameEventDispatcher dispatcher = MonoBehaviorSingleton<GameEventDispatcher>.Instance;
        dispatcher.RemoveListener(EvnDialogEnded.NAME, OnDialogEnded, "TutorialManager");
        dispatcher.RemoveListener(EvnNewDialogText.NAME, OnNewDialogText, "TutorialManager");
        dispatcher.RemoveListener(EvnBallChangeOwner.NAME, OnBallChangeOwner, "TutorialManager");
    }

    void OnDialogEnded(object sender, GameEvent e)
    {
        ITutorialStep step = GetCurrentStep();
        if (step == null)
            return;
        if (state == TutorialManagerStates.ON_DIALOG)
            state = currentType >= TutorialType.UI_BOOSTER_PACK ? TutorialManagerStates.RUNNING_ON_UI : TutorialManagerStates.RUNNING_ON_MATCH;
        step.OnDialogEnd(((EvnDialogEnded)e).dialogId);
    }

    void OnNewDialogText(object sender, GameEvent e)
    {
        ITutorialStep step = GetCurrentStep();
        if (step != null)
            step.OnNewDialogText(((EvnNewDialogText)e).dialogId);
    }

    void OnBallChangeOwner(object sender, GameEvent e)
    {
        ITutorialStep step = GetCurrentStep();
        if (step != null)
            step.OnBallChangeOwner();
    }
}
