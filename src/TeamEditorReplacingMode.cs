/// <summary>
/// Replacing modes of the team editor, with PLAYER as 0.
/// </summary>
public enum TeamEditorReplacingMode
{
    PLAYER,
    GK,
    ALTERNATE
}
