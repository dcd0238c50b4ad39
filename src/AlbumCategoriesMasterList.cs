/// <summary>
/// Master list of AlbumCategoriesEntry entries, built on its base with the name "albumCategories".
/// </summary>
public class AlbumCategoriesMasterList : MasterList<AlbumCategoriesMasterList, AlbumCategoriesEntry>
{
    public AlbumCategoriesMasterList() : base("albumCategories") { }
}
