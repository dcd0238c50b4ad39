using UnityEngine;

/// <summary>
/// One of the stadium's two goals, the one that teamSide defends.
/// </summary>
public class Goal : MonoBehaviour
{
    public TeamSide teamSide;

    /// <summary>
    /// World point of a target cell in this goal's mouth.
    /// </summary>
    public Vector3 GetPosition()
    {
        return Field.Instance.GetGoalPos(teamSide);
    }

    // The goal stands on its goal line.
    void Start()
    {
        transform.position = GetPosition();
    }

    public Vector3 GetGoalSection(GoalCol col, GoalRow row)
    {
        return GoalInfo.GetGoalSection(teamSide, col, row);
    }
}
