/// <summary>
/// Layout names of the tournament difficulties, by StartMatchInfo.selectedDifficulty (0 to 3).
/// </summary>
public enum DiffcultyNames
{
    Medium,
    Hard,
    Veteran,
    Legend
}
