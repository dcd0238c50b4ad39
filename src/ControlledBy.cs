/// <summary>
/// Names some callers give to TeamControlledBy.Human, the team the local user plays.
/// </summary>
public static class ControlledBy
{
    public const TeamControlledBy Player = TeamControlledBy.Human;
    public const TeamControlledBy USER_CONTROL = TeamControlledBy.Human;
}
