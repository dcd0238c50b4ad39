using System.Collections;

/// <summary>
/// What to do with one app version (its Id), on which platform.
/// </summary>
public class VersionsEntry : MasterListEntry
{
    public VersionsAction action;
    public VerionPlatform platform;

    protected override void OnInitFromJson(Hashtable ht)
    {
        action = (VersionsAction)MiniJSONUtils.GetInt32(ht, "Action", 0);
        platform = (VerionPlatform)MiniJSONUtils.GetInt32(ht, "Platform", 0);
    }
}
