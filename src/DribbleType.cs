/// <summary>
/// The value is the animator variation of the dribble; Auto (also read as Random) picks one.
/// </summary>
public enum DribbleType
{
    JumpDribble,
    RollJump,
    ManySteps,
    Auto,
    Random = Auto
}
