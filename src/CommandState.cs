/// <summary>
/// Life of a BLCommand: NotYetExecuted until Execute, Executing while the request is pending, then
/// Executed (answered, with a result or an error) or TimeOut.
/// </summary>
public enum CommandState
{
    NotYetExecuted,
    Executing,
    Executed,
    TimeOut
}
