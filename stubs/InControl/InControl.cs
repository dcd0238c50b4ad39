// Stands in for InControl (the game-pad input plug-in): the phone has no game pad, so the active device is
// InputDevice.Null, whose controls are never pressed.
namespace InControl
{
    public static class InputManager
    {
        public static InputDevice ActiveDevice => InputDevice.Null;
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        public InputControl Action1 { get; } = new InputControl();
        public InputControl Action2 { get; } = new InputControl();
        public InputControl Action3 { get; } = new InputControl();
        public InputControl Action4 { get; } = new InputControl();
        public InputControl RightTrigger { get; } = new InputControl();
    }

    public class InputControl
    {
        public bool IsPressed { get; internal set; }
        public bool WasPressed { get; internal set; }
        public bool WasReleased { get; internal set; }
    }
}
