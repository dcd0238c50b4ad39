/// <summary>
/// Index of the user's saved team slots, as UserData.GetTeamData(int) takes them.
/// </summary>
public static class TeamDefaultSlot
{
    public const int MAIN = 0;
}
