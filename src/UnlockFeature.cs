/// <summary>
/// Something that opens at a user level: its Id names it in the texts.
/// </summary>
public class UnlockFeature
{
    public string Id;
    public UnlockTypes UnlockType;
    public int Level;

    public UnlockFeature(string id, UnlockTypes unlockType, int level)
    {
        Id = id;
        UnlockType = unlockType;
        Level = level;
    }
}
