/// <summary>
/// Indices of the injuries master list, as GetInjuriesEntryBy takes them; a knee contusion is
/// the first, mildest entry.
/// </summary>
public static class InjuryName
{
    public const int KneeContusion = 0;
}
