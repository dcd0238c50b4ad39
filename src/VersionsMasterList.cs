/// <summary>
/// Catalog of VersionsEntry rows, loaded under the "versions" list name.
/// </summary>
public class VersionsMasterList : MasterList<VersionsMasterList, VersionsEntry>
{
    public VersionsMasterList() : base("versions") { }
}
