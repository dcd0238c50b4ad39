/// <summary>
/// Data handed to a screen when a transition or ActivateGUI shows it.
/// </summary>
public class LordUIScreenParameters
{
}
