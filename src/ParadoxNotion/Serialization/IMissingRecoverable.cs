/*
 * Contract for an object that keeps a missing type's name and a recovery state as strings.
 */
namespace ParadoxNotion.Serialization
{
    public interface IMissingRecoverable
    {
        string missingType { get; set; }
        string recoveryState { get; set; }
    }
}
