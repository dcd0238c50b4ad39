/*
 * Shared option sets: layout alignment, mouse buttons and click phases, collision and trigger
 * phases, key press phases, comparisons, arithmetic operations and play directions.
 */
namespace ParadoxNotion
{
    public enum Alignment2x2
    {
        Default,
        Left,
        Right,
        Top,
        Bottom
    }

    public enum ButtonKeys
    {
        Left,
        Right,
        Middle
    }

    public enum CollisionTypes
    {
        CollisionEnter,
        CollisionExit,
        CollisionStay
    }

    /// <summary>
    /// Two-valued counterpart of Status, keeping the same numbers: Failure 0 and Success 1.
    /// </summary>
    public enum CompactStatus
    {
        Failure,
        Success
    }

    /// <summary>
    /// EqualTo is 0, so an unset comparison defaults to equality.
    /// </summary>
    public enum CompareMethod
    {
        EqualTo,
        GreaterThan,
        LessThan,
        GreaterOrEqualTo,
        LessOrEqualTo
    }

    public enum MouseClickEvent
    {
        MouseDown,
        MouseUp
    }

    public enum MouseInteractionTypes
    {
        MouseEnter,
        MouseExit,
        MouseOver
    }

    /// <summary>
    /// Set is 0, so an unset operation defaults to it.
    /// </summary>
    public enum OperationMethod
    {
        Set,
        Add,
        Subtract,
        Multiply,
        Divide
    }

    public enum PlayDirections
    {
        Forward,
        Backward,
        Toggle
    }

    public enum PressTypes
    {
        Down,
        Up,
        Pressed
    }

    public enum TriggerTypes
    {
        TriggerEnter,
        TriggerExit,
        TriggerStay
    }
}
