/// <summary>
/// How the user plays a match; Swipes is 0, the default of a new user.
/// </summary>
public enum InputType
{
    Swipes,
    VirtualButtons,
    Gamepad
}
