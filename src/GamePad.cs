/// <summary>
/// The match buttons read from the active game pad: pass, shoot, tackle and dribble are the four face
/// buttons, sprint is the right trigger.
/// </summary>
public static class GamePad
{
    public static bool GetButtonDownPass()
    {
        return InControl.InputManager.ActiveDevice.Action1.WasPressed;
    }

    public static bool GetButtonUpPass()
    {
        return InControl.InputManager.ActiveDevice.Action1.WasReleased;
    }

    public static bool GetButtonDownShoot()
    {
        return InControl.InputManager.ActiveDevice.Action2.WasPressed;
    }

    public static bool GetButtonUpShoot()
    {
        return InControl.InputManager.ActiveDevice.Action2.WasReleased;
    }

    public static bool GetButtonDownTackle()
    {
        return InControl.InputManager.ActiveDevice.Action3.WasPressed;
    }

    public static bool GetButtonDownDribble()
    {
        return InControl.InputManager.ActiveDevice.Action4.WasPressed;
    }

    public static bool GetButtonSprint()
    {
        return InControl.InputManager.ActiveDevice.RightTrigger.IsPressed;
    }
}
