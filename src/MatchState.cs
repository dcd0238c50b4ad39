/*
 * MonoBehaviour base for one match state, identified by its inspector-set matchStateType.
 * MatchStateManager gives each state a back-reference, toggles its GameObject and calls EnterState
 * with a target point, sub-state, team side and side flag. The query helpers compare against those
 * stored values. The input hooks are virtual no-ops for concrete states to override.
 */
using UnityEngine;

public class MatchState : MonoBehaviour
{
	protected MatchStateManager msm;
	/// <summary>
	/// MatchStateManager keys its dictionary by this value, so two states of the same type under
	/// one manager make its Awake throw.
	/// </summary>
	public MatchStateType matchStateType;
	protected MatchStateSubType subState;
	protected TeamSide teamSide;
    protected bool isLeftSide;
    protected Vector3 targetPnt;
	
	public MatchStateType GetStateType() {return matchStateType;}

	public void SetActive(bool active) {
		gameObject.SetActive(active);		
	}
	
	public void SetStateManager(MatchStateManager sm) {
		msm = sm;
	}
	/// <summary>
	/// An override that skips base leaves the previous entry's target, sub-state and side in place.
	/// </summary>
	public virtual void EnterState(Vector3 targetPnt ,MatchStateSubType msst = MatchStateSubType.Step1, TeamSide ts = TeamSide.Team1, bool isLeftSide = true) {
        this.targetPnt = targetPnt;
        subState = msst;
        teamSide = ts;
        this.isLeftSide = isLeftSide;
	}

    public virtual void LeaveState() {
	}

	/// <summary>
	/// Changes only the sub-state; nothing is left or entered.
	/// </summary>
	public void SwitchToSubState(MatchStateSubType msst) {
		subState = msst;
	}

	public TeamSide GetTeamSide() {return teamSide;}

	public MatchStateSubType GetSubState() {return subState;}

	// query
	public bool IsState(MatchStateType mst) {
		return matchStateType == mst;
	}
	public bool IsSubState(MatchStateSubType msst) {
		return subState == msst;
	}
	public bool IsState(MatchStateType mst, MatchStateSubType msst) {
		return (matchStateType == mst && subState == msst);
	}
	public bool IsState(MatchStateType mst, MatchStateSubType msst, TeamSide ts) {
		return (matchStateType == mst && subState == msst && teamSide == ts);
	}
	public bool IsTeamSide (TeamSide ts) {
		return (teamSide == ts);
	}

	public bool IsPlaying() {
		return matchStateType == MatchStateType.Playing;
	}

	public bool IsPenalty() {
		return matchStateType == MatchStateType.Penalty;
	}

    public bool IsLeftSide() {
        return isLeftSide;
    }

	// user control
	// 方向
	public virtual void OnMove(float dx, float dy) {}

    public virtual void OnActionADown() {}
    public virtual void OnActionAUp() {}

    public virtual void OnActionYDown() {}
    public virtual void OnActionXDown() {}
    public virtual void OnActionXUp() {}
    public virtual void OnActionBDown() {}
    public virtual void OnActionBUp() {}
    public virtual void OnCancel() {}
}
