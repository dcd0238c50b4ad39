/// <summary>
/// A kind of kick; Kick3 is its only value, 0.
/// </summary>
public enum KickType
{
    Kick3
}
