using System.Collections.Generic;

/// <summary>
/// Runs the current tutorial step: the match tutorials that have a step (InitTutorial: passes,
/// then shoots) run in order once their match runs, NextTutorial moving to the next (the match
/// graph follows on EvnNextTutorialDialog) and, after the last, to the tutorial final match; the
/// menu tutorials (InitUITutorials) are prepared by type. Dialog ends and texts, ball owner
/// changes, goals, balls out, shots and time-outs are forwarded to the running step.
/// </summary>
public class TutorialManager : MonoBehaviorSingleton<TutorialManager>
{
    readonly Dictionary<TutorialType, ITutorialStep> steps = new Dictionary<TutorialType, ITutorialStep>();
    TutorialType currentType = TutorialType.NONE;
    TutorialManagerStates state = TutorialManagerStates.STOPPED;
    bool listening;
    bool startOnMatch;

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

    /// <summary>
    /// The match tutorial waits in PREPARING_PLAYERS for its match (InitTutorial runs before the
    /// match scene loads); once the match runs, its lesson is prepared and started on the next update.
    /// </summary>
    public void SetState(TutorialManagerStates newState)
    {
        startOnMatch = state == TutorialManagerStates.PREPARING_PLAYERS && newState == TutorialManagerStates.RUNNING_ON_MATCH;
        state = newState;
    }

    public bool IsActive()
    {
        return currentType != TutorialType.NONE && state != TutorialManagerStates.STOPPED;
    }

    /// <summary>
    /// Sets up the match tutorials, starting with the passes one, whose players are placed once
    /// the match runs.
    /// </summary>
    public void InitTutorial()
    {
        steps.Clear();
        steps[TutorialType.PASS] = new TutorialPasses();
        steps[TutorialType.SHOOT] = new TutorialShoots();
        Listen();
        currentType = TutorialType.PASS;
        state = TutorialManagerStates.PREPARING_PLAYERS;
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
    /// Moves to the next match tutorial that is set up, or to the tutorial match when none is left.
    /// </summary>
    public void NextTutorial()
    {
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnNextTutorialDialog());
        for (TutorialType t = currentType + 1; t < TutorialType.GOTO_MATCH; t++)
        {
            if (steps.ContainsKey(t))
            {
                PrepareTutorial(t);
                StartTutorial();
                return;
            }
        }
        SkipToMatch();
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
        ToStep(step => step.OnUIAction());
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
        if (startOnMatch)
        {
            startOnMatch = false;
            GetCurrentStep().Prepare();
            StartTutorial();
        }
        else if (currentType == TutorialType.GOTO_MATCH)
        {
            UninitTutorial();
            MonoBehaviorSingleton<GameLogic>.Instance.LoadMatchScene(MatchModeType.TutorialFinalMatch);
        }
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
        dispatcher.AddListener(EvnGoal.NAME, OnGoal, "TutorialManager");
        dispatcher.AddListener(EvnOutOfBounds.NAME, OnOutOfBounds, "TutorialManager");
        dispatcher.AddListener(EvnShootToGoal.NAME, OnShootToGoal, "TutorialManager");
        dispatcher.AddListener(EvnTutorialTimeOut.NAME, OnTimeOut, "TutorialManager");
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
        dispatcher.RemoveListener(EvnGoal.NAME, OnGoal, "TutorialManager");
        dispatcher.RemoveListener(EvnOutOfBounds.NAME, OnOutOfBounds, "TutorialManager");
        dispatcher.RemoveListener(EvnShootToGoal.NAME, OnShootToGoal, "TutorialManager");
        dispatcher.RemoveListener(EvnTutorialTimeOut.NAME, OnTimeOut, "TutorialManager");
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
        ToStep(step => step.OnNewDialogText(((EvnNewDialogText)e).dialogId));
    }

    void OnBallChangeOwner(object sender, GameEvent e)
    {
        ToStep(step => step.OnBallChangeOwner());
    }

    void OnGoal(object sender, GameEvent e)
    {
        ToStep(step => step.OnGoal());
    }

    void OnOutOfBounds(object sender, GameEvent e)
    {
        ToStep(step => step.OnOutOfBounds());
    }

    void OnShootToGoal(object sender, GameEvent e)
    {
        ToStep(step => step.ShootToGoal());
    }

    void OnTimeOut(object sender, GameEvent e)
    {
        ToStep(step => step.OnTimeOut());
    }

    /// <summary>
    /// Hands a happening to the running step, if any.
    /// </summary>
    void ToStep(System.Action<ITutorialStep> call)
    {
        ITutorialStep step = GetCurrentStep();
        if (step != null)
            call(step);
    }
}
