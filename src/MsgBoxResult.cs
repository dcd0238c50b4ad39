/// <summary>
/// How a message box was closed. The upper-case and button names are other spellings of the same
/// results.
/// </summary>
public enum MsgBoxResult
{
    NONE,
    Yes,
    No,
    OK = Yes,
    Ok = Yes,
    ACCEPT = Yes,
    BTN_YES = Yes
}
