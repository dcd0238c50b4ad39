/*
 * Owns the MatchState components under its GameObject and tracks which one is current. Awake
 * indexes them by type, hides them all and enters the default state. SwitchToState leaves and
 * hides the current state, enters and shows the new one, and dispatches EvnSwitchGameState. Pause
 * is layered on top: the pre-pause state is remembered and later restored without being
 * re-entered.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchStateManager : MonoBehaviour
{
    public MatchStateType defaultState;
    public Dictionary<MatchStateType, MatchState> stateDic;
    private MatchState currentState;
    private MatchState prePauseState;

    void Awake()
    {
        // Passing true includes inactive children, so states that are disabled in the scene are
        // still registered.
        MatchState[] scripts = GetComponentsInChildren<MatchState>(true);
        stateDic = new Dictionary<MatchStateType, MatchState>(scripts.Length);
        for (int i = 0; i < scripts.Length; ++i)
        {
            // Dictionary.Add throws on a duplicate type, which stops the loop and leaves the later
            // states unregistered.
            stateDic.Add(scripts[i].GetStateType(), scripts[i]);
            scripts[i].SetStateManager(this);
            scripts[i].SetActive(false);
        }

        // currentState is still null here, so this first switch dispatches no event.
        SwitchToState(defaultState);
    }

    public void SwitchToState(MatchStateType stateType, TeamSide teamSide = TeamSide.Team1, MatchStateSubType msst = MatchStateSubType.Step1, bool isLeftSide = true)
    {
        SwitchToState(stateType, Vector3.zero, teamSide, msst, isLeftSide);
    }

    public void SwitchToState(MatchStateType stateType, Vector3 targetPnt, TeamSide teamSide = TeamSide.Team1, MatchStateSubType msst = MatchStateSubType.Step1, bool isLeftSide = true)
    {
        // An unknown type only logs an error, and the current state stays as it was.
        if (stateDic.ContainsKey(stateType))
        {
            bool stateChanged = false;

            // Switching to the state that is already current still leaves, hides and re-enters it,
            // and this counts as a change.
            MatchState state = stateDic[stateType];
            Debug.LogFormat("[MatchStateChanged] {0} -> {1}", currentState == null ? "<none>" : currentState.GetStateType().ToString(), state.GetStateType());
            if (currentState != null)
            {
                currentState.LeaveState();
                currentState.SetActive(false);
                stateChanged = true;
            }

            currentState = state;
            state.EnterState(targetPnt, msst, teamSide, isLeftSide);
            state.SetActive(true);

            if (stateChanged)
            {
                MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnSwitchGameState.notifier);
            }
        }
        else
        {
            Debug.LogError(string.Format("Cannot find the state: {0}", stateType));
        }
    }

    // 用于切换到暂停状态
    public void SwitchToStateToPause()
    {
        // The indexer throws if no Pause state was registered. The current state is neither left
        // nor hidden, so it stays active underneath Pause.
        var state = stateDic[MatchStateType.Pause];

        Debug.LogFormat("[MatchStateChanged] {0} -> {1}", currentState == null ? "<none>" : currentState.GetStateType().ToString(), state.GetStateType());

        prePauseState = currentState;

        currentState = state;
        state.EnterState(Vector3.zero, MatchStateSubType.Step1, TeamSide.Team1);
        state.SetActive(true);

        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnSwitchGameState.notifier);
    }

    // 用于切换到暂停状态前的状态
    public void SwitchToStateToUnPause()
    {
        // Only the Pause state is left. prePauseState becomes current again without EnterState or
        // SetActive, so it keeps its earlier sub-state and target.
        currentState.LeaveState();
        currentState.SetActive(false);

        currentState = prePauseState;

        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnSwitchGameState.notifier);
    }

    public MatchState GetState()
    {
        return currentState;
    }
}
