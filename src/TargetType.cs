/// <summary>
/// Target sizes and heights, three steps each.
/// </summary>
public enum TargetType
{
    Small,
    Medium,
    Big
}

public enum TargetYPos
{
    Low,
    Med,
    High
}
