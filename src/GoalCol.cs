/// <summary>
/// Five goal columns from FarLeft to FarRight, plus None for no column.
/// </summary>
public enum GoalCol
{
    FarLeft,
    Left,
    Middle,
    Right,
    FarRight,
    None
}
