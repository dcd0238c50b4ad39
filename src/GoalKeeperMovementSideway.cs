/// <summary>
/// Goalkeeper sideways movement: Center (0, the default), Left or Right.
/// </summary>
public enum GoalKeeperMovementSideway
{
    Center,
    Left,
    Right
}
