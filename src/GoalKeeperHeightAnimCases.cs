/// <summary>
/// Goalkeeper height animation cases; only Center (0) is declared.
/// </summary>
public enum GoalKeeperHeightAnimCases
{
    Center
}
