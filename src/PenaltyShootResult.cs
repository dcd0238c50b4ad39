/// <summary>
/// Outcome of one penalty shot; Goal is 0 and Miss is 1.
/// </summary>
public enum PenaltyShootResult
{
    Goal,
    Miss
}
