/*
 * Modes for choosing which members a serializer handles: opt-in, opt-out or default.
 */
namespace ParadoxNotion.Serialization.FullSerializer
{
    public enum fsMemberSerialization
    {
        OptIn,
        OptOut,
        Default
    }
}
