/// <summary>
/// How a player of the catalog is obtained; Normal players make up the starting rosters.
/// </summary>
public enum CollectableType
{
    Normal,
    Special
}
