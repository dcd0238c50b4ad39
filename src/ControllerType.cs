/// <summary>
/// TeamControlledBy.Human under the name PlayerUI reads it.
/// </summary>
public static class ControllerType
{
    public const TeamControlledBy LOCAL = TeamControlledBy.Human;
}
