using UnityEngine;

/// <summary>
/// A team's special-action meter. Catches, steals and tackles charge it; when it is full the
/// team's action button picks an action (FillUpNotification). A super kick waits for the next
/// shot (IsCompleteAndSuperKick, then Reset); any other action starts at once and stays active
/// for its timeValue seconds (IsActionActive).
/// </summary>
public class TeamActionManager
{
    public const float MaxPoints = 5f;
    public const float PointsPerCatchedBall = 1f;
    public const float PointsPerStealBall = 1f;
    public const float PointsPerTackle = 1f;

    private readonly Team team;
    private float points;
    private SpecialAction selectedAction;
    private SpecialAction activeAction;
    private float activeTimeLeft;
    private ActionButtonUI actionButton;

    public TeamActionManager(Team team)
    {
        this.team = team;
        if (ActionButtonUIRefs.IsAvailable())
        {
            actionButton = team.GetTeamSide() == TeamSide.Team1 ? ActionButtonUIRefs.Instance.ActionButtonUITeam1 : ActionButtonUIRefs.Instance.ActionButtonUITeam2;
            if (actionButton != null)
            {
                actionButton.SetTeamActionMeter(this);
            }
        }
    }

    public void AddPoints(float value)
    {
        points = Mathf.Min(points + value, MaxPoints);
        if (actionButton != null)
        {
            actionButton.UpdateToValue(points / MaxPoints);
        }
    }

    public void AddPointsPerCatchedBall()
    {
        AddPoints(PointsPerCatchedBall);
    }

    public void AddPointsPerStealBall()
    {
        AddPoints(PointsPerStealBall);
    }

    public void AddPointsPerTackle()
    {
        AddPoints(PointsPerTackle);
    }

    public void FillUp()
    {
        AddPoints(MaxPoints);
    }

    public bool IsComplete()
    {
        return points >= MaxPoints;
    }

    /// <summary>
    /// The action button tells which action the full meter gives.
    /// </summary>
    public void FillUpNotification(SpecialAction action)
    {
        selectedAction = action;
    }

    public SpecialAction GetSelectedAction()
    {
        return selectedAction;
    }

    public bool IsCompleteAndSuperKick()
    {
        return IsComplete() && selectedAction != null && selectedAction.isSuperKick;
    }

    public bool IsActionActive(SpecialActionType type)
    {
        return activeAction != null && activeAction.specialActionType == type && activeTimeLeft > 0f;
    }

    public void Reset()
    {
        points = 0f;
        selectedAction = null;
        if (actionButton != null)
        {
            actionButton.Reset();
        }
    }

    /// <summary>
    /// Runs down an active action, and starts a chosen action that is not a kick.
    /// </summary>
    public void UpdateActionMeter()
    {
        if (activeTimeLeft > 0f)
        {
            activeTimeLeft -= Time.deltaTime;
        }
        if (IsComplete() && selectedAction != null && !selectedAction.isSuperKick)
        {
            activeAction = selectedAction;
            activeTimeLeft = activeAction.timeValue;
            points = 0f;
            selectedAction = null;
            if (activeAction.specialActionType == SpecialActionType.StunOpponents)
            {
                team.GetOpposingTeam().StunAll(activeAction.timeValue);
            }
            if (actionButton != null)
            {
                actionButton.StartUnfill(activeAction.timeValue);
            }
        }
    }
}
