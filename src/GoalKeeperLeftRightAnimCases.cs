/// <summary>
/// Goalkeeper left-right animation cases; only Center (0) is declared.
/// </summary>
public enum GoalKeeperLeftRightAnimCases
{
    Center
}
