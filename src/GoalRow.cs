/// <summary>
/// Goal rows from Bottom upward, with OverTop beyond the Top row.
/// </summary>
public enum GoalRow
{
    Bottom,
    Middle,
    Top,
    OverTop
}
