/// <summary>
/// Retention age markers, declared in rising numeric order from 0.
/// </summary>
public enum PlayerRetentionAge
{
    D0, 
    D1,
    D7,
    D15,
    D30
}
