/// <summary>
/// Kinds of pass; int values follow declaration order, Ground being 0.
/// </summary>
public enum PassType
{
    Ground,
    Air,
    PassToKick
}
