/// <summary>
/// A keeper of customizable items (emblem parts, shirt patterns, balls) that packs can hand out.
/// </summary>
public interface ICustomizableItemGetter
{
    void UpdateDefaultsToUserData();

    bool GetRandomNotAvailableItem(ref BoosterPackContent packContent);

    int GetNumberLockedItems();
}
